/*
 * Message wrapping a single JunTuanMember.
 */
using Share;
using Net;
namespace juntuan.msg
{
	/**
	* 有成员加入军团
	*/
	public class SJoinJunTuanMember : Net.Message
	{
			public static Handler handler;

		/** 团员 */
		public JunTuanMember member;
		/// <summary>
		/// member is created here so that unmarshal can decode straight into it instead of
		/// allocating.
		/// </summary>
		public SJoinJunTuanMember()
		{
			member = new JunTuanMember();
		}
		public override void handle()
		{
			if(handler != null)
			{
				handler(this);
			}
		}

		public override int getType()
		{
			return 26214423;
		}

		public override Octets marshal(Octets oc)
		{
			oc.push(this.member);
			return oc;
		}

		public override Octets unmarshal(Octets oc)
		{
			oc.pop(this.member);
			return oc;
		}

		public delegate void Handler(SJoinJunTuanMember msg);
	}
}
