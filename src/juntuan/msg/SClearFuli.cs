/*
 * Payload-free message: marshal and unmarshal leave the buffer untouched, and handle invokes the
 * static handler only when one is set.
 */
using Share;
using Net;
namespace juntuan.msg
{
	/**
	* 清除军团福利
	*/
	public class SClearFuli : Net.Message
	{
			public static Handler handler;
		public override void handle()
		{
			if(handler != null)
			{
				handler(this);
			}
		}

		public override int getType()
		{
			return 26214442;
		}

		public override Octets marshal(Octets oc)
		{
			return oc;
		}

		public override Octets unmarshal(Octets oc)
		{
			return oc;
		}

		public delegate void Handler(SClearFuli msg);
	}
}
