/*
 * Carries one roleId as a long. marshal pushes it and unmarshal reads it with pop_long, so both
 * sides keep the 64-bit width, and the handler then receives the message.
 */
namespace arena.msg
{
	public class SRemoveEnemy : Net.Message 
	{
		public static Handler handler; 
		public delegate void Handler(SRemoveEnemy msg);

		public long roleId;

		public SRemoveEnemy()
		{
		}

		public override void handle()
		{
			if(handler != null) handler(this);
		}

		public override int getType()
		{
			return 20971539;
		}

		public override Share.Octets marshal(Share.Octets os)
		{
			os.push(roleId);
			return os;
		}

		public override Share.Octets unmarshal(Share.Octets os)
		{
			roleId = os.pop_long();
			return os;
		}
	}
}
