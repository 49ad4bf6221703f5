/*
 * Carries one int id and hands the decoded message to the static handler if one is set.
 */
using System.Net.Sockets;
using Share;
namespace mail.msg
{
	public class SDeleteMail : Net.Message
	{
		public delegate void Handler(SDeleteMail msg);
		public static Handler handler;

		public int id;

		public SDeleteMail ()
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
			// 17 * 1048576 + 4 = 17825796.
			return 1024 * 1024 * 17 + 4;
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
