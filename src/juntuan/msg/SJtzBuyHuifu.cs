/*
 * Message carrying one result code, compared against the SUCCESS, NO_REMAIN, NO_ZHUANSHI and
 * NO_NEED_BUY constants.
 */
using Share;
using Net;
namespace juntuan.msg
{
	/**
	* 花钻买恢复
	*/
	public class SJtzBuyHuifu : Net.Message
	{
		/** 成功 */
		public const int SUCCESS = 0;
		/** 本回合已经买过了 */
		public const int NO_REMAIN = 1;
		/** 没有足够钻石 */
		public const int NO_ZHUANSHI = 2;
		/** 没有需要买 */
		public const int NO_NEED_BUY = 3;
			public static Handler handler;

		/** 结果 */
		public int resultCode;
		public override void handle()
		{
			if(handler != null)
			{
				handler(this);
			}
		}

		public override int getType()
		{
			return 26214469;
		}

		public override Octets marshal(Octets oc)
		{
			oc.push(this.resultCode);
			return oc;
		}

		public override Octets unmarshal(Octets oc)
		{
			// Any int is accepted; values outside the four constants are passed on unchanged.
			this.resultCode = oc.pop_int ();
			return oc;
		}

		public delegate void Handler(SJtzBuyHuifu msg);
	}
}
