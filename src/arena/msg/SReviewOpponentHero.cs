/*
 * Describes one opponent's hero: two long ids and five int stats, then four count-prefixed
 * collections holding skills, two sets of jiban ids and equipment. marshal and unmarshal walk the
 * fields in the same fixed order, and handle forwards the result to the static handler.
 */
using System.Collections.Generic;

namespace arena.msg
{
	public class SReviewOpponentHero : Net.Message 
	{
		public static Handler handler; 
		public delegate void Handler(SReviewOpponentHero msg);

		public long opponentId;
		public long heroId;
		public int heroTypeId;
		public int level;
		public int evolveLevel;
		public int xiuLianLevel;
		public int addon;
		public List<int> skills = new List<int>();
		public HashSet<int> foreverJibanIds = new HashSet<int>();
		public HashSet<int> formJibanIds = new HashSet<int>();
		public HashSet<Equip> equips = new HashSet<Equip>();

		public SReviewOpponentHero()
		{
		}

		public override void handle()
		{
			if(handler != null) handler(this);
		}

		public override int getType()
		{
			return 20971550;
		}

		public override Share.Octets marshal(Share.Octets os)
		{
			os.push(opponentId);
			os.push(heroId);
			os.push(heroTypeId);
			os.push(level);
			os.push(evolveLevel);
			os.push(xiuLianLevel);
			os.push(addon);
			// Each collection is written as its element count followed by the elements. For the
			// hash sets, that count is the number of distinct entries.
			os.push(skills.Count);
			foreach (var tmp0 in skills)
			{
				os.push(tmp0);
			}
			os.push(foreverJibanIds.Count);
			foreach (var tmp1 in foreverJibanIds)
			{
				os.push(tmp1);
			}
			os.push(formJibanIds.Count);
			foreach (var tmp2 in formJibanIds)
			{
				os.push(tmp2);
			}
			os.push(equips.Count);
			foreach (var tmp3 in equips)
			{
				os.push(tmp3);
			}
			return os;
		}

		public override Share.Octets unmarshal(Share.Octets os)
		{
			opponentId = os.pop_long();
			heroId = os.pop_long();
			heroTypeId = os.pop_int();
			level = os.pop_int();
			evolveLevel = os.pop_int();
			xiuLianLevel = os.pop_int();
			addon = os.pop_int();
			// Collections are appended to, not cleared, and a non-positive count reads nothing.
			// Repeated ids collapse in a set, so the set can end up smaller than the count read.
			for (var n4 = os.pop_int(); n4 > 0; n4--)
			{
				skills.Add(os.pop_int());
			}
			for (var n5 = os.pop_int(); n5 > 0; n5--)
			{
				foreverJibanIds.Add(os.pop_int());
			}
			for (var n6 = os.pop_int(); n6 > 0; n6--)
			{
				formJibanIds.Add(os.pop_int());
			}
			for (var n7 = os.pop_int(); n7 > 0; n7--)
			{
				// Each Equip is built fresh and filled by os.pop before it joins the set.
				var tmp7 = new Equip();
				os.pop(tmp7);
				equips.Add(tmp7);
			}
			return os;
		}
	}
}
