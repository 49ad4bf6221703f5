/*
 * Carries one roleId as a long and, once decoded, calls the static handler if one is assigned.
 */
using System.Net.Sockets;
using Share;
namespace juntuan.msg
{
	public class SNewApplier : Net.Message
	{
		public delegate void Handler(SNewApplier msg);
		public static Handler handler;

		public long roleId;

		public SNewApplier ()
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
			// 25 * 1048576 + 43 = 26214443.
			return 1024 * 1024 * 25 + 43;
		}

		public override Octets marshal (Octets oc)
		{
			oc.push(roleId);
			return oc;
		}

		public override Octets unmarshal (Octets oc)
		{
			roleId = oc.pop_long();
			return oc;
		}
	}
}
