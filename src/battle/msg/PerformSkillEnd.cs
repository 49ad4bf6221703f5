/*
 * Record ID 21 holding just releaserId, written and read as a single int.
 */
namespace battle.msg
{
	public class PerformSkillEnd : Share.Marshal 
	{
		public const int ID = 21;

		public int releaserId;

		public PerformSkillEnd()
		{
		}

		public Share.Octets marshal(Share.Octets os)
		{
			os.push(releaserId);
			return os;
		}

		public Share.Octets unmarshal(Share.Octets os)
		{
			releaserId = os.pop_int();
			return os;
		}
	}
}
