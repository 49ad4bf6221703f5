using Net;

namespace friend.msg
{
	/// <summary>
	/// Network message carrying a string content followed by a long roleId. content starts as an
	/// empty string rather than null before any unmarshal; handle forwards to the static handler
	/// when set.
	/// </summary>
	public class CFriendMessage : Net.Message
	{
		public delegate void Handler(CFriendMessage msg);
		public static CFriendMessage.Handler handler;
		public System.String content = string.Empty;
		public System.Int64 roleId;
	
		public CFriendMessage()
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
			return 9437205;
		}
	
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(content);
			oc.push(roleId);
			return oc;
		}
	
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			content = oc.pop_string();
			roleId = oc.pop_long();
			return oc;
		}
	}
}
