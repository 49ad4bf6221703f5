/*
 * One timed skill entry: a float time, a byte releaser, a skillId and a count-prefixed list of
 * byte targets.
 */
using System.Collections.Generic;

namespace battle.msg
{
	public class RunSkillInfo : Share.Marshal 
	{

		public float time;
		public byte releaser;
		public int skillId;
		public List<byte> targets = new List<byte>();

		public RunSkillInfo()
		{
		}

		public Share.Octets marshal(Share.Octets os)
		{
			os.push(time);
			os.push(releaser);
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
			time = os.pop_float();
			releaser = os.pop_byte();
			skillId = os.pop_int();
			// Target bytes are popped one by one and appended. The count itself is an int, even
			// though each element is a byte.
			for (var n1 = os.pop_int(); n1 > 0; n1--)
			{
				targets.Add(os.pop_byte());
			}
			return os;
		}
	}
}
