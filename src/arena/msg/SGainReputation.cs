/*
 * Carries a reputation amount and a win flag, written and read in that order. handle hands the
 * message to the class-wide handler when one is set.
 */
namespace arena.msg
{
	public class SGainReputation : Net.Message 
	{
		public static Handler handler; 
		public delegate void Handler(SGainReputation msg);

		public int reputation;
		public bool win;

		public SGainReputation()
		{
		}

		public override void handle()
		{
			if(handler != null) handler(this);
		}

		public override int getType()
		{
			return 20971543;
		}

		public override Share.Octets marshal(Share.Octets os)
		{
			// Reputation goes first, and unmarshal pops the two fields in this same order.
			os.push(reputation);
			os.push(win);
			return os;
		}

		public override Share.Octets unmarshal(Share.Octets os)
		{
			reputation = os.pop_int();
			win = os.pop_bool();
			return os;
		}
	}
}
