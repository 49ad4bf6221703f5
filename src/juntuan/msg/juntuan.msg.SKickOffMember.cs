/*
 * Carries one memberId as a long and passes the decoded message to the static handler, doing
 * nothing when none is assigned.
 */
using System.Net.Sockets;
using Share;
namespace juntuan.msg
{
	public class SKickOffMember : Net.Message
	{
		public delegate void Handler(SKickOffMember msg);
		public static Handler handler;

		public long memberId;

		public SKickOffMember ()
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
			// 25 * 1048576 + 14 = 26214414.
			return 1024 * 1024 * 25 + 14;
		}

		public override Octets marshal (Octets oc)
		{
			oc.push(memberId);
			return oc;
		}

		public override Octets unmarshal (Octets oc)
		{
			memberId = oc.pop_long();
			return oc;
		}
	}
}
