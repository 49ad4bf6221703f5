/*
 * Opening record (ID 1) for a fight. It holds the attacker id, the scene, four count-prefixed Hero
 * lists for the front line and backups on each side, then byte main positions, form ids and total
 * time. marshal and unmarshal visit these in one fixed order.
 */
using System.Collections.Generic;

namespace battle.msg
{
	public class FightStart : Share.Marshal 
	{
		public const int ID = 1;

		public long attackerId;
		public int sceneId;
		public List<Hero> attackers = new List<Hero>();
		public List<Hero> defenders = new List<Hero>();
		public List<Hero> attackerBackups = new List<Hero>();
		public List<Hero> defenderBackups = new List<Hero>();
		public byte attackerMainPos;
		public byte defenderMainPos;
		public int attackerFormId;
		public int defenderFormId;
		public int totalTime;

		public FightStart()
		{
		}

		public Share.Octets marshal(Share.Octets os)
		{
			os.push(attackerId);
			os.push(sceneId);
			// The four lists go out in the order attackers, defenders, attackerBackups,
			// defenderBackups. unmarshal reads them in that order, so reordering either side
			// shifts every later field.
			os.push(attackers.Count);
			foreach (var tmp0 in attackers)
			{
				os.push(tmp0);
			}
			os.push(defenders.Count);
			foreach (var tmp1 in defenders)
			{
				os.push(tmp1);
			}
			os.push(attackerBackups.Count);
			foreach (var tmp2 in attackerBackups)
			{
				os.push(tmp2);
			}
			os.push(defenderBackups.Count);
			foreach (var tmp3 in defenderBackups)
			{
				os.push(tmp3);
			}
			os.push(attackerMainPos);
			os.push(defenderMainPos);
			os.push(attackerFormId);
			os.push(defenderFormId);
			os.push(totalTime);
			return os;
		}

		public Share.Octets unmarshal(Share.Octets os)
		{
			attackerId = os.pop_long();
			sceneId = os.pop_int();
			// Each list is appended to with freshly built Hero objects. A count of zero or less
			// leaves that list as it is.
			for (var n4 = os.pop_int(); n4 > 0; n4--)
			{
				var tmp4 = new Hero();
				os.pop(tmp4);
				attackers.Add(tmp4);
			}
			for (var n5 = os.pop_int(); n5 > 0; n5--)
			{
				var tmp5 = new Hero();
				os.pop(tmp5);
				defenders.Add(tmp5);
			}
			for (var n6 = os.pop_int(); n6 > 0; n6--)
			{
				var tmp6 = new Hero();
				os.pop(tmp6);
				attackerBackups.Add(tmp6);
			}
			for (var n7 = os.pop_int(); n7 > 0; n7--)
			{
				var tmp7 = new Hero();
				os.pop(tmp7);
				defenderBackups.Add(tmp7);
			}
			// The scalar tail is read only after all four lists, mirroring marshal.
			attackerMainPos = os.pop_byte();
			defenderMainPos = os.pop_byte();
			attackerFormId = os.pop_int();
			defenderFormId = os.pop_int();
			totalTime = os.pop_int();
			return os;
		}
	}
}
