/*
 * Carries one MailInfo, which is written by oc.push and read back into the instance created with
 * the message. The result is passed to the static handler.
 */
using System.Net.Sockets;
using Share;
namespace mail.msg
{
	public class SAddmail : Net.Message
	{
		public delegate void Handler(SAddmail msg);
		public static Handler handler;

		public MailInfo mailInfo = new MailInfo();

		public SAddmail ()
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
			return 1024 * 1024 * 17 + 6;
		}

		public override Octets marshal (Octets oc)
		{
			oc.push(mailInfo);
			return oc;
		}

		public override Octets unmarshal (Octets oc)
		{
			oc.pop(mailInfo);
			return oc;
		}
	}
}
