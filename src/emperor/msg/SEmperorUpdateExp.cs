/*
 * Message carrying exp and level ints, in that order on both sides. handle calls the static
 * handler when it is set; getType returns 4194305. Unlike in EmperorInfo, level here is an int
 * rather than a short.
 */
using Share;

namespace emperor.msg
{
	public class SEmperorUpdateExp : Net.Message
	{
		public static SEmperorUpdateExp.Handler handler;

		public int exp;

		public int level;

		public SEmperorUpdateExp()
		{
		}

		public override void handle()
		{
			if (SEmperorUpdateExp.handler != null)
			{
				SEmperorUpdateExp.Handler callback = SEmperorUpdateExp.handler;
				callback(this);
			}
		}

		public override int getType()
		{
			return 4194305;
		}

		public override Octets marshal(Octets oc)
		{
			oc.push(this.exp);
			oc.push(this.level);
			return oc;
		}

		public override Octets unmarshal(Octets oc)
		{
			this.exp = oc.pop_int();
			this.level = oc.pop_int();
			return oc;
		}

		public delegate void Handler(SEmperorUpdateExp msg);
	}
}
