/*
 * Message carrying a member id and a new job value, passed to the registered static handler.
 */
using Share;
using Net;
namespace juntuan.msg
{
	/**
	* 改变某个人的职称
	*/
	public class SChangeMemberJob : Net.Message
	{
			public static Handler handler;

		/** 某人id */
		public long memberId;
		/** 职称 */
		public int job;
		public override void handle()
		{
			if(handler != null)
			{
				handler(this);
			}
		}

		public override int getType()
		{
			return 26214419;
		}

		public override Octets marshal(Octets oc)
		{
			// memberId (a long) precedes job (an int); swapping them on either side would misread
			// both fields.
			oc.push(this.memberId);
			oc.push(this.job);
			return oc;
		}

		public override Octets unmarshal(Octets oc)
		{
			this.memberId = oc.pop_long ();
			this.job = oc.pop_int ();
			return oc;
		}

		public delegate void Handler(SChangeMemberJob msg);
	}
}
