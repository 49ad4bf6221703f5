/*
 * Carries one memberId as a long, with the same layout as SKickOffMember but its own type number,
 * and hands the decoded message to the static handler.
 */
using System.Net.Sockets;
using Share;
namespace juntuan.msg
{
	public class SLeaveMember : Net.Message
	{
		public delegate void Handler(SLeaveMember msg);
		public static Handler handler;

		public long memberId;

		public SLeaveMember ()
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
			// 25 * 1048576 + 15 = 26214415.
			return 1024 * 1024 * 25 + 15;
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
