/*
 * Per-target outcome with no ID constant of its own. It holds id, a result code from Hit, Baoji or
 * Miss, and two hp change ints, all four serialized in declaration order.
 */
namespace battle.msg
{
	public class PerformResult : Share.Marshal 
	{
		public const int Hit = 0;
		public const int Baoji = 1;
		public const int Miss = 2;

		public int id;
		public int result;
		public int hpChange;
		public int realHpChange;

		public PerformResult()
		{
		}

		public Share.Octets marshal(Share.Octets os)
		{
			os.push(id);
			os.push(result);
			os.push(hpChange);
			os.push(realHpChange);
			return os;
		}

		public Share.Octets unmarshal(Share.Octets os)
		{
			id = os.pop_int();
			result = os.pop_int();
			hpChange = os.pop_int();
			realHpChange = os.pop_int();
			return os;
		}
	}
}
