/*
 * Carries a find flag and a JunTuanInfo. info is written and read whatever find holds, so the
 * payload has the same shape either way; the decoded message goes to the static handler.
 */
using System.Net.Sockets;
using Share;
namespace juntuan.msg
{
	public class SSearchJunTuan : Net.Message
	{
		public delegate void Handler(SSearchJunTuan msg);
		public static Handler handler;

		public bool find;
		public JunTuanInfo info = new JunTuanInfo();

		public SSearchJunTuan ()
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
			return 1024 * 1024 * 25 + 10;
		}

		public override Octets marshal (Octets oc)
		{
			oc.push(find);
			oc.push(info);
			return oc;
		}

		public override Octets unmarshal (Octets oc)
		{
			find = oc.pop_bool();
			oc.pop(info);
			return oc;
		}
	}
}
