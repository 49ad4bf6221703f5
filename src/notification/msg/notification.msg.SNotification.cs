/*
 * Wraps one Notification, which is written by oc.push and read back into the instance created with
 * the message. The decoded message is then forwarded to the static handler.
 */
using System.Net.Sockets;
using Share;
namespace notification.msg
{
	public class SNotification : Net.Message
	{
		public delegate void Handler(SNotification msg);
		public static Handler handler;

		public Notification notification = new Notification();

		public SNotification ()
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
			// 14 * 1048576 + 0 = 14680064.
			return 1024 * 1024 * 14 + 0;
		}

		public override Octets marshal (Octets oc)
		{
			oc.push(this.notification);
			return oc;
		}

		public override Octets unmarshal (Octets oc)
		{
			oc.pop(this.notification);
			return oc;
		}
	}
}
