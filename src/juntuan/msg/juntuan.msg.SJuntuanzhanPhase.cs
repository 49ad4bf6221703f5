/*
 * Carries phase and phaseBegin as two ints and, after decoding, calls the static handler if one is
 * assigned.
 */
using System.Net.Sockets;
using Share;
namespace juntuan.msg
{
	public class SJuntuanzhanPhase : Net.Message
	{
		public delegate void Handler(SJuntuanzhanPhase msg);
		public static Handler handler;

		public int phase;
		public int phaseBegin;

		public SJuntuanzhanPhase ()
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
			// 25 * 1048576 + 46 = 26214446.
			return 1024 * 1024 * 25 + 46;
		}

		public override Octets marshal (Octets oc)
		{
			oc.push(phase);
			oc.push(phaseBegin);
			return oc;
		}

		public override Octets unmarshal (Octets oc)
		{
			phase = oc.pop_int();
			phaseBegin = oc.pop_int();
			return oc;
		}
	}
}
