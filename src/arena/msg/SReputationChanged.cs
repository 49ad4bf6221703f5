/*
 * Holds a single reputation int, written and read in one step. Decoded messages go to the static
 * handler, and handle does nothing when none is set.
 */
namespace arena.msg
{
	public class SReputationChanged : Net.Message 
	{
		public static Handler handler; 
		public delegate void Handler(SReputationChanged msg);

		public int reputation;

		public SReputationChanged()
		{
		}

		public override void handle()
		{
			if(handler != null) handler(this);
		}

		public override int getType()
		{
			return 20971528;
		}

		public override Share.Octets marshal(Share.Octets os)
		{
			os.push(reputation);
			return os;
		}

		public override Share.Octets unmarshal(Share.Octets os)
		{
			reputation = os.pop_int();
			return os;
		}
	}
}
