/*
 * Carries one int id and hands the decoded message to the static handler if one is set.
 */
using System.Net.Sockets;
using Share;
namespace mail.msg
{
	public class CDeleteMail : Net.Message
	{
		public delegate void Handler(CDeleteMail msg);
		public static Handler handler;

		public int id;

		public CDeleteMail ()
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
			// 17 * 1048576 + 3 = 17825795.
			return 1024 * 1024 * 17 + 3;
		}

		public override Octets marshal (Octets oc)
		{
			oc.push(id);
			return oc;
		}

		public override Octets unmarshal (Octets oc)
		{
			id = oc.pop_int();
			return oc;
		}
	}
}
