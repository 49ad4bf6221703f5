/*
 * Message carrying one yuanbao int. The static handler is shared by all instances, so assigning it
 * replaces any earlier delegate, and handle calls it only when it is non-null. getType returns
 * 4194309.
 */
using Share;

namespace emperor.msg
{
	public class SEmperorUpdateYuanbao : Net.Message
	{
		public static SEmperorUpdateYuanbao.Handler handler;

		public int yuanbao;

		public SEmperorUpdateYuanbao()
		{
		}

		public override void handle()
		{
			if (SEmperorUpdateYuanbao.handler != null)
			{
				SEmperorUpdateYuanbao.Handler callback = SEmperorUpdateYuanbao.handler;
				callback(this);
			}
		}

		public override int getType()
		{
			return 4194309;
		}

		public override Octets marshal(Octets oc)
		{
			oc.push(this.yuanbao);
			return oc;
		}

		public override Octets unmarshal(Octets oc)
		{
			this.yuanbao = oc.pop_int();
			return oc;
		}

		public delegate void Handler(SEmperorUpdateYuanbao msg);
	}
}
