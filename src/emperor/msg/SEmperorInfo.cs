/*
 * Message wrapping one EmperorInfo, which is pushed as a nested value and popped into the instance
 * made by the field initializer. handle calls the static handler if it is set; getType returns
 * 4194304.
 */
using Share;

namespace emperor.msg
{
	public class SEmperorInfo : Net.Message
	{
		public static SEmperorInfo.Handler handler;

		public EmperorInfo info = new EmperorInfo();

		public SEmperorInfo()
		{
		}

		public override void handle()
		{
			if (SEmperorInfo.handler != null)
			{
				SEmperorInfo.Handler callback = SEmperorInfo.handler;
				callback(this);
			}
		}

		public override int getType()
		{
			return 4194304;
		}

		public override Octets marshal(Octets oc)
		{
			oc.push(this.info);
			return oc;
		}

		public override Octets unmarshal(Octets oc)
		{
			oc.pop(this.info);
			return oc;
		}

		public delegate void Handler(SEmperorInfo msg);
	}
}
