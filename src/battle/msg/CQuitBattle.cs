/*
 * Payload-free message. Both serialization methods return the buffer unchanged, so sending it
 * conveys only its type code, and handle just invokes the handler.
 */
namespace battle.msg
{
	public class CQuitBattle : Net.Message 
	{
		public static Handler handler; 
		public delegate void Handler(CQuitBattle msg);

		public CQuitBattle()
		{
		}

		public override void handle()
		{
			if(handler != null) handler(this);
		}

		public override int getType()
		{
			return 10485763;
		}

		public override Share.Octets marshal(Share.Octets os)
		{
			return os;
		}

		public override Share.Octets unmarshal(Share.Octets os)
		{
			return os;
		}
	}
}
