/*
 * Message carrying a single money value as a long, matching the long money field in EmperorInfo,
 * so it is pushed and popped with pop_long rather than pop_int. handle calls the static handler if
 * it is set; getType returns 4194308.
 */
using Share;

namespace emperor.msg
{
	public class SEmperorUpdateMoney : Net.Message
	{
		public static SEmperorUpdateMoney.Handler handler;

		public long money;

		public SEmperorUpdateMoney()
		{
		}

		public override void handle()
		{
			if (SEmperorUpdateMoney.handler != null)
			{
				SEmperorUpdateMoney.Handler callback = SEmperorUpdateMoney.handler;
				callback(this);
			}
		}

		public override int getType()
		{
			return 4194308;
		}

		public override Octets marshal(Octets oc)
		{
			oc.push(this.money);
			return oc;
		}

		public override Octets unmarshal(Octets oc)
		{
			this.money = oc.pop_long();
			return oc;
		}

		public delegate void Handler(SEmperorUpdateMoney msg);
	}
}
