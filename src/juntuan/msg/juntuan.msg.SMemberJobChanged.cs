/*
 * Carries memberId as a long followed by newJob as an int, and forwards the decoded message to the
 * static handler if one is set.
 */
using System.Net.Sockets;
using Share;
namespace juntuan.msg
{
	public class SMemberJobChanged : Net.Message
	{
		public delegate void Handler(SMemberJobChanged msg);
		public static Handler handler;

		public long memberId;
		public int newJob;

		public SMemberJobChanged ()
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
			return 1024 * 1024 * 25 + 20;
		}

		public override Octets marshal (Octets oc)
		{
			oc.push(memberId);
			oc.push(newJob);
			return oc;
		}

		public override Octets unmarshal (Octets oc)
		{
			// Read with pop_long and then pop_int, mirroring the push order in marshal.
			memberId = oc.pop_long();
			newJob = oc.pop_int();
			return oc;
		}
	}
}
