/*
 * Message carrying one vipLevel int, a field that EmperorInfo and chat.msg.Message each also hold.
 * handle calls the static handler when one is set. getType returns 4194311, the highest of the
 * emperor codes here.
 */
using Share;

namespace emperor.msg
{
	public class SEmperorUpdateVipLevel : Net.Message
	{
		public static SEmperorUpdateVipLevel.Handler handler;

		public int vipLevel;

		public SEmperorUpdateVipLevel()
		{
		}

		public override void handle()
		{
			if (SEmperorUpdateVipLevel.handler != null)
			{
				SEmperorUpdateVipLevel.Handler callback = SEmperorUpdateVipLevel.handler;
				callback(this);
			}
		}

		public override int getType()
		{
			return 4194311;
		}

		public override Octets marshal(Octets oc)
		{
			oc.push(this.vipLevel);
			return oc;
		}

		public override Octets unmarshal(Octets oc)
		{
			this.vipLevel = oc.pop_int();
			return oc;
		}

		public delegate void Handler(SEmperorUpdateVipLevel msg);
	}
}
