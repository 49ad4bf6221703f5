/*
 * Carries one int, num, and hands the decoded message to the static handler when one is assigned.
 */
using System.Net.Sockets;
using Share;
namespace juntuan.msg
{
	public class SWuZiChanged : Net.Message
	{
		public delegate void Handler(SWuZiChanged msg);
		public static Handler handler;

		public int num;

		public SWuZiChanged ()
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
			// 25 * 1048576 + 39 = 26214439.
			return 1024 * 1024 * 25 + 39;
		}

		public override Octets marshal (Octets oc)
		{
			oc.push(num);
			return oc;
		}

		public override Octets unmarshal (Octets oc)
		{
			num = oc.pop_int();
			return oc;
		}
	}
}
