/*
 * Message carrying one welfare id int, forwarded to the static handler.
 */
using Share;
using Net;
namespace juntuan.msg
{
	/**
	* 领取军团福利
	*/
	public class SGetFuli : Net.Message
	{
			public static Handler handler;

		/** 福利id 1每日登录 2军团签到 3军团12点礼包 8军团集资 9军团捐献经验 11手动领取，其他数值无效 */
		public int id;
		public override void handle()
		{
			if(handler != null)
			{
				handler(this);
			}
		}

		public override int getType()
		{
			return 26214434;
		}

		public override Octets marshal(Octets oc)
		{
			oc.push(this.id);
			return oc;
		}

		public override Octets unmarshal(Octets oc)
		{
			// The id is read as is; the list of valid values on the field is not enforced here.
			this.id = oc.pop_int ();
			return oc;
		}

		public delegate void Handler(SGetFuli msg);
	}
}
