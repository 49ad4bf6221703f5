/*
 * Message carrying one totalPay int. EmperorInfo also has oldTotalPay, which this message does not
 * carry. handle calls the static handler if it is set and otherwise does nothing; getType returns
 * 4194310.
 */
using Share;

namespace emperor.msg
{
	public class SEmperorUpdateTotalPay : Net.Message
	{
		public static SEmperorUpdateTotalPay.Handler handler;

		public int totalPay;

		public SEmperorUpdateTotalPay()
		{
		}

		public override void handle()
		{
			if (SEmperorUpdateTotalPay.handler != null)
			{
				SEmperorUpdateTotalPay.Handler callback = SEmperorUpdateTotalPay.handler;
				callback(this);
			}
		}

		public override int getType()
		{
			return 4194310;
		}

		public override Octets marshal(Octets oc)
		{
			oc.push(this.totalPay);
			return oc;
		}

		public override Octets unmarshal(Octets oc)
		{
			this.totalPay = oc.pop_int();
			return oc;
		}

		public delegate void Handler(SEmperorUpdateTotalPay msg);
	}
}
