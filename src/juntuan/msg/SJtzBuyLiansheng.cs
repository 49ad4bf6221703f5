/*
 * Message carrying one result code, compared against the SUCCESS, NO_REMAIN and NO_ZHUANSHI
 * constants.
 */
using Share;
using Net;
namespace juntuan.msg
{
	/**
	* 购买连胜次数
	*/
	public class SJtzBuyLiansheng : Net.Message
	{
		/** 成功 */
		public const int SUCCESS = 0;
		/** 剩余数量不足 */
		public const int NO_REMAIN = 1;
		/** 剩余钻石数量不足 */
		public const int NO_ZHUANSHI = 2;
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
			return 26214467;
		}

		public override Octets marshal(Octets oc)
		{
			oc.push(this.resultCode);
			return oc;
		}

		public override Octets unmarshal(Octets oc)
		{
			// The code is read as a plain int with no range check against those constants.
			this.resultCode = oc.pop_int ();
			return oc;
		}

		public delegate void Handler(SJtzBuyLiansheng msg);
	}
}
