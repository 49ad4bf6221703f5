/*
 * Record ID 17 carrying two ints, id then statusId. unmarshal pops them in that order to match
 * marshal.
 */
namespace battle.msg
{
	public class AddEffectStatus : Share.Marshal 
	{
		public const int ID = 17;

		public int id;
		public int statusId;

		public AddEffectStatus()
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
