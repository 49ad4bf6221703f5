/*
 * Record ID 19 with a unit id and an int value, both written and read in that order.
 */
namespace battle.msg
{
	public class ShiqiChanged : Share.Marshal 
	{
		public const int ID = 19;

		public int id;
		public int value;

		public ShiqiChanged()
		{
		}

		public Share.Octets marshal(Share.Octets os)
		{
			os.push(id);
			os.push(value);
			return os;
		}

		public Share.Octets unmarshal(Share.Octets os)
		{
			id = os.pop_int();
			value = os.pop_int();
			return os;
		}
	}
}
