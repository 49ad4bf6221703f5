/*
 * Carries two role ids as longs, fromRole then toRole. Both have the same type, so only their
 * order in marshal and unmarshal keeps them apart.
 */
using System.Net.Sockets;
using Share;
namespace juntuan.msg
{
	public class SShiftTuanZhang : Net.Message
	{
		public delegate void Handler(SShiftTuanZhang msg);
		public static Handler handler;

		public long fromRole;
		public long toRole;

		public SShiftTuanZhang ()
		{
		}

		public override void handle ()
		{
			if (null != handler) {
				handler (this);
			}
		}

		public override int getType ()
		{
			// 25 * 1048576 + 17 = 26214417.
			return 1024 * 1024 * 25 + 17;
		}

		public override Octets marshal (Octets oc)
		{
			oc.push(fromRole);
			oc.push(toRole);
			return oc;
		}

		public override Octets unmarshal (Octets oc)
		{
			fromRole = oc.pop_long();
			toRole = oc.pop_long();
			return oc;
		}
	}
}
