using Net;

namespace friend.msg
{
	/// <summary>
	/// Message with no payload: marshal and unmarshal return the buffer unchanged, so it carries
	/// nothing beyond its getType number. handle forwards it to the static handler when one is set.
	/// </summary>
	public class CReviewFriend : Net.Message
	{
		public delegate void Handler(CReviewFriend msg);
		public static CReviewFriend.Handler handler;
	
		public CReviewFriend()
		{
		}
	
		public override void handle()
		{
			if (handler != null) {
				handler(this);
			}
		}
	
		public override int getType()
		{
			return 9437200;
		}
	
		public override Share.Octets marshal(Share.Octets oc)
		{
			return oc;
		}
	
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			return oc;
		}
	}
}
