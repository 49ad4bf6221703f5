/*
 * Message carrying naili and nextUpdateNailiTime ints, the same pair in the same order that
 * EmperorInfo writes them. handle forwards to the static handler when it is set. getType returns
 * 4194307, between the food and money codes.
 */
using Share;

namespace emperor.msg
{
	public class SEmperorUpdateNaili : Net.Message
	{
		public static SEmperorUpdateNaili.Handler handler;

		public int naili;

		public int nextUpdateNailiTime;

		public SEmperorUpdateNaili()
		{
		}

		public override void handle()
		{
			if (SEmperorUpdateNaili.handler != null)
			{
				SEmperorUpdateNaili.Handler callback = SEmperorUpdateNaili.handler;
				callback(this);
			}
		}

		public override int getType()
		{
			return 4194307;
		}

		public override Octets marshal(Octets oc)
		{
			oc.push(this.naili);
			oc.push(this.nextUpdateNailiTime);
			return oc;
		}

		public override Octets unmarshal(Octets oc)
		{
			this.naili = oc.pop_int();
			this.nextUpdateNailiTime = oc.pop_int();
			return oc;
		}

		public delegate void Handler(SEmperorUpdateNaili msg);
	}
}
