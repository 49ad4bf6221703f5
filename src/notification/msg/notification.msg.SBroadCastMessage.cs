/*
 * Carries num as an int and a message string, and hands the decoded message to the static handler
 * if one is set.
 */
using System.Net.Sockets;
using Share;
namespace notification.msg
{
	public class SBroadCastMessage : Net.Message
	{
		public delegate void Handler(SBroadCastMessage msg);
		public static Handler handler;

		public int num;
		public string message = string.Empty;

		public SBroadCastMessage ()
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
			// 14 * 1048576 + 1 = 14680065; both messages in this namespace use the 14 * 1048576
			// base.
			return 1024 * 1024 * 14 + 1;
		}

		public override Octets marshal (Octets oc)
		{
			oc.push(num);
			oc.push(message);
			return oc;
		}

		public override Octets unmarshal (Octets oc)
		{
			num = oc.pop_int();
			message = oc.pop_string();
			return oc;
		}
	}
}
