/*
 * Carries one text string, initialised to string.Empty, and hands the decoded message to the
 * static handler if one is set.
 */
using System.Net.Sockets;
using Share;
namespace juntuan.msg
{
	public class SSetGongGao : Net.Message
	{
		public delegate void Handler(SSetGongGao msg);
		public static Handler handler;

		public string text = string.Empty;

		public SSetGongGao ()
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
			// 25 * 1048576 + 41 = 26214441.
			return 1024 * 1024 * 25 + 41;
		}

		public override Octets marshal (Octets oc)
		{
			oc.push(text);
			return oc;
		}

		public override Octets unmarshal (Octets oc)
		{
			text = oc.pop_string();
			return oc;
		}
	}
}
