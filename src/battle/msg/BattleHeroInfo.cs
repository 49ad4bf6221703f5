/*
 * Serializes a hero's battle stats: three ints, then a skill list, an equips map of int pairs, and
 * two int sets for jibans and buffs, each prefixed by its count. It has no ID constant or handler
 * and only reads and writes itself.
 */
using System.Collections.Generic;

namespace battle.msg
{
	public class BattleHeroInfo : Share.Marshal 
	{
		public int level;
		public int evolveLevel;
		public int addOn;
		public List<int> skills = new List<int>();
		public Dictionary<int, int> equips = new Dictionary<int, int>();
		public HashSet<int> jibans = new HashSet<int>();
		public HashSet<int> buffs = new HashSet<int>();

		public BattleHeroInfo()
		{
		}

		public Share.Octets marshal(Share.Octets os)
		{
			os.push(level);
			os.push(evolveLevel);
			os.push(addOn);
			os.push(skills.Count);
			foreach (var tmp0 in skills)
			{
				os.push(tmp0);
			}
			// Each map entry is written key then value, which the Add call in unmarshal reads back
			// in the same left-to-right order.
			os.push(equips.Count);
			foreach (var tmp1 in equips)
			{
				os.push(tmp1.Key);
				os.push(tmp1.Value);
			}
			os.push(jibans.Count);
			foreach (var tmp2 in jibans)
			{
				os.push(tmp2);
			}
			os.push(buffs.Count);
			foreach (var tmp3 in buffs)
			{
				os.push(tmp3);
			}
			return os;
		}

		public Share.Octets unmarshal(Share.Octets os)
		{
			level = os.pop_int();
			evolveLevel = os.pop_int();
			addOn = os.pop_int();
			// The loops append to the existing collections. A count of zero or less skips a loop,
			// and a repeated equips key throws from Dictionary.Add.
			for (var n4 = os.pop_int(); n4 > 0; n4--)
			{
				skills.Add(os.pop_int());
			}
			for (var n5 = os.pop_int(); n5 > 0; n5--)
			{
				equips.Add(os.pop_int(), os.pop_int());
			}
			for (var n6 = os.pop_int(); n6 > 0; n6--)
			{
				jibans.Add(os.pop_int());
			}
			for (var n7 = os.pop_int(); n7 > 0; n7--)
			{
				buffs.Add(os.pop_int());
			}
			return os;
		}
	}
}
