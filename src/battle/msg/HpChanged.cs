/*
 * Record ID 2 reporting a unit's new hp together with realHpChange. Its three ints always go in
 * the order id, hp, realHpChange.
 */
namespace battle.msg
{
	public class HpChanged : Share.Marshal 
	{
		public const int ID = 2;

		public int id;
		public int hp;
		public int realHpChange;

		public HpChanged()
		{
		}

		public Share.Octets marshal(Share.Octets os)
		{
			os.push(id);
			os.push(hp);
			os.push(realHpChange);
			return os;
		}

		public Share.Octets unmarshal(Share.Octets os)
		{
			id = os.pop_int();
			hp = os.pop_int();
			realHpChange = os.pop_int();
			return os;
		}
	}
}
