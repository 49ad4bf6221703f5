/*
 * Carries three ints, liansheng, lianshengAdd and huifu, written and read in that order, and
 * passes the decoded message to the static handler when one is assigned.
 */
using System.Net.Sockets;
using Share;
namespace juntuan.msg
{
	public class SJuntuanzhanBuyNums : Net.Message
	{
		public delegate void Handler(SJuntuanzhanBuyNums msg);
		public static Handler handler;

		public int liansheng;
		public int lianshengAdd;
		public int huifu;

		public SJuntuanzhanBuyNums ()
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
			// 25 * 1048576 + 70 = 26214470.
			return 1024 * 1024 * 25 + 70;
		}

		public override Octets marshal (Octets oc)
		{
			oc.push(liansheng);
			oc.push(lianshengAdd);
			oc.push(huifu);
			return oc;
		}

		public override Octets unmarshal (Octets oc)
		{
			liansheng = oc.pop_int();
			lianshengAdd = oc.pop_int();
			huifu = oc.pop_int();
			return oc;
		}
	}
}
