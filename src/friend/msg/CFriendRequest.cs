using Net;

namespace friend.msg
{
	/// <summary>
	/// Network message carrying a long roleId and a bool sendNotification, in that order on the
	/// wire. unmarshal pops them in the same sequence, and handle calls the static handler only if
	/// one is set.
	/// </summary>
	public class CFriendRequest : Net.Message
	{
		public delegate void Handler(CFriendRequest msg);
		public static CFriendRequest.Handler handler;
		public System.Int64 roleId;
		public System.Boolean sendNotification;
	
		public CFriendRequest()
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
			return 9437189;
		}
	
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(roleId);
			oc.push(sendNotification);
			return oc;
		}
	
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			roleId = oc.pop_long();
			sendNotification = oc.pop_bool();
			return oc;
		}
	}
}
