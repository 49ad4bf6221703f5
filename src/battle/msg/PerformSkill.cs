/*
 * Record ID 3 for one skill use. It holds the id and skillId, then a count-prefixed list of
 * PerformResult entries named targets.
 */
using System.Collections.Generic;

namespace battle.msg
{
	public class PerformSkill : Share.Marshal 
	{
		public const int ID = 3;

		public int id;
		public int skillId;
		public List<PerformResult> targets = new List<PerformResult>();

		public PerformSkill()
		{
		}

		public Share.Octets marshal(Share.Octets os)
		{
			os.push(id);
			os.push(skillId);
			os.push(targets.Count);
			foreach (var tmp0 in targets)
			{
				os.push(tmp0);
			}
			return os;
		}

		public Share.Octets unmarshal(Share.Octets os)
		{
			id = os.pop_int();
			skillId = os.pop_int();
			// Targets are appended in wire order. A non-positive count leaves the list unchanged.
			for (var n1 = os.pop_int(); n1 > 0; n1--)
			{
				var tmp1 = new PerformResult();
				os.pop(tmp1);
				targets.Add(tmp1);
			}
			return os;
		}
	}
}
