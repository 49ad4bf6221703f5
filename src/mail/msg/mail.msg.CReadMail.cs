/*
 * Carries one int id with the same layout as CDeleteMail; only getType differs, returning 17 *
 * 1048576 + 5 = 17825797.
 */
using System.Net.Sockets;
using Share;
namespace mail.msg
{
	public class CReadMail : Net.Message
	{
		public delegate void Handler(CReadMail msg);
		public static Handler handler;

		public int id;

		public CReadMail ()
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
			return 1024 * 1024 * 17 + 5;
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
