/*
 * Message carrying one applicant id as a long.
 */
using Share;
using Net;
namespace juntuan.msg
{
	/**
	* 团长确认申请
	*/
	public class SConfirmApply : Net.Message
	{
			public static Handler handler;

		/** 申请者的id */
		public long memberId;
		/// <summary>
		/// Forwards the message to the static handler; without one, the message is ignored.
		/// </summary>
		public override void handle()
		{
			if(handler != null)
			{
				handler(this);
			}
		}

		public override int getType()
		{
			return 26214422;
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

		public delegate void Handler(SConfirmApply msg);
	}
}
