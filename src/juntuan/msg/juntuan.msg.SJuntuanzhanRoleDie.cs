/*
 * Carries fenzuId as an int and winRoleId and loseRoleId as longs. unmarshal reads them with
 * matching pop_int and pop_long calls in the same order, and handle forwards the result to the
 * static handler.
 */
using System.Net.Sockets;
using Share;
namespace juntuan.msg
{
	public class SJuntuanzhanRoleDie : Net.Message
	{
		public delegate void Handler(SJuntuanzhanRoleDie msg);
		public static Handler handler;

		public int fenzuId;
		public long winRoleId;
		public long loseRoleId;

		public SJuntuanzhanRoleDie ()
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
			// 25 * 1048576 + 61 = 26214461.
			return 1024 * 1024 * 25 + 61;
		}

		public override Octets marshal (Octets oc)
		{
			oc.push(fenzuId);
			oc.push(winRoleId);
			oc.push(loseRoleId);
			return oc;
		}

		public override Octets unmarshal (Octets oc)
		{
			fenzuId = oc.pop_int();
			winRoleId = oc.pop_long();
			loseRoleId = oc.pop_long();
			return oc;
		}
	}
}
