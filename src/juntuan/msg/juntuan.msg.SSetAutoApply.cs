/*
 * Carries a single autoApply bool and passes the decoded message to the static handler when one is
 * assigned.
 */
using System.Net.Sockets;
using Share;
namespace juntuan.msg
{
	public class SSetAutoApply : Net.Message
	{
		public delegate void Handler(SSetAutoApply msg);
		public static Handler handler;

		public bool autoApply;

		public SSetAutoApply ()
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
			// 25 * 1048576 + 28 = 26214428.
			return 1024 * 1024 * 25 + 28;
		}

		public override Octets marshal (Octets oc)
		{
			oc.push(autoApply);
			return oc;
		}

		public override Octets unmarshal (Octets oc)
		{
			autoApply = oc.pop_bool();
			return oc;
		}
	}
}
