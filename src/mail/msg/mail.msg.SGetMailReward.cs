/*
 * Carries one int id and passes the decoded message to the static handler when one is assigned.
 */
using System.Net.Sockets;
using Share;
namespace mail.msg
{
	public class SGetMailReward : Net.Message
	{
		public delegate void Handler(SGetMailReward msg);
		public static Handler handler;

		public int id;

		public SGetMailReward ()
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
			// 17 * 1048576 + 2 = 17825794.
			return 1024 * 1024 * 17 + 2;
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
