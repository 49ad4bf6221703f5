/*
 * Signal message with no payload. marshal and unmarshal return the buffer untouched, so only its
 * type code and the handler call carry meaning.
 */
namespace arena.msg
{
	public class SOpenBiwu : Net.Message 
	{
		public static Handler handler; 
		public delegate void Handler(SOpenBiwu msg);

		public SOpenBiwu()
		{
		}

		public override void handle()
		{
			if(handler != null) handler(this);
		}

		public override int getType()
		{
			return 20971535;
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
