/*
 * Carries a single exchangeId int. marshal and unmarshal each touch only that field, and handle
 * forwards the decoded message to the static handler if one is registered.
 */
namespace arena.msg
{
	public class SJJCExchange : Net.Message 
	{
		public static Handler handler; 
		public delegate void Handler(SJJCExchange msg);

		public int exchangeId;

		public SJJCExchange()
		{
		}

		public override void handle()
		{
			if(handler != null) handler(this);
		}

		public override int getType()
		{
			return 20971530;
		}

		public override Share.Octets marshal(Share.Octets os)
		{
			os.push(exchangeId);
			return os;
		}

		public override Share.Octets unmarshal(Share.Octets os)
		{
			exchangeId = os.pop_int();
			return os;
		}
	}
}
