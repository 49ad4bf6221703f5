/*
 * Carries a type int and one JunTuanKeJi. The keji is popped back into the instance created with
 * the message, and the result goes to the static handler if one is set.
 */
using System.Net.Sockets;
using Share;
namespace juntuan.msg
{
	public class SUpgradeKeji : Net.Message
	{
		public delegate void Handler(SUpgradeKeji msg);
		public static Handler handler;

		public int type;
		public JunTuanKeJi keji = new JunTuanKeJi();

		public SUpgradeKeji ()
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
			// 25 * 1048576 + 38 = 26214438.
			return 1024 * 1024 * 25 + 38;
		}

		public override Octets marshal (Octets oc)
		{
			oc.push(type);
			oc.push(keji);
			return oc;
		}

		public override Octets unmarshal (Octets oc)
		{
			type = oc.pop_int();
			oc.pop(keji);
			return oc;
		}
	}
}
