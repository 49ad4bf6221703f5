/*
 * Record ID 6 carrying only the attackerWin flag, pushed and popped as a bool.
 */
namespace battle.msg
{
	public class FightEnd : Share.Marshal 
	{
		public const int ID = 6;

		public bool attackerWin;

		public FightEnd()
		{
		}

		public Share.Octets marshal(Share.Octets os)
		{
			os.push(attackerWin);
			return os;
		}

		public Share.Octets unmarshal(Share.Octets os)
		{
			attackerWin = os.pop_bool();
			return os;
		}
	}
}
