/*
 * Message carrying one applicant id as a long; handle forwards it to the static handler if one is
 * set, otherwise nothing happens.
 */
using Share;
using Net;
namespace juntuan.msg
{
	/**
	* 团长驳回申请
	*/
	public class SDenyApply : Net.Message
	{
			public static Handler handler;

		/** 申请者的id */
		public long memberId;
		public override void handle()
		{
			if(handler != null)
			{
				handler(this);
			}
		}

		public override int getType()
		{
			return 26214430;
		}

		public override Octets marshal(Octets oc)
		{
			oc.push(this.memberId);
			return oc;
		}

		public override Octets unmarshal(Octets oc)
		{
			this.memberId = oc.pop_long ();
			return oc;
		}

		public delegate void Handler(SDenyApply msg);
	}
}
