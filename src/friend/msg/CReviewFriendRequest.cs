using Net;

namespace friend.msg
{
	/// <summary>
	/// Message with no fields: marshal and unmarshal return the buffer unchanged, so it carries
	/// nothing beyond its getType number. handle passes it to the static handler if one is set.
	/// </summary>
	public class CReviewFriendRequest : Net.Message
	{
		public delegate void Handler(CReviewFriendRequest msg);
		public static CReviewFriendRequest.Handler handler;
	
		public CReviewFriendRequest()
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
			return 9437198;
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
