/*
 * Record ID 18, with the same shape as AddEffectStatus: id then statusId as ints, read back in the
 * order written.
 */
namespace battle.msg
{
	public class RemoveEffectStatus : Share.Marshal 
	{
		public const int ID = 18;

		public int id;
		public int statusId;

		public RemoveEffectStatus()
		{
		}

		public Share.Octets marshal(Share.Octets os)
		{
			os.push(id);
			os.push(statusId);
			return os;
		}

		public Share.Octets unmarshal(Share.Octets os)
		{
			id = os.pop_int();
			statusId = os.pop_int();
			return os;
		}
	}
}
