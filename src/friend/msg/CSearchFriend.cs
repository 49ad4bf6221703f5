using Net;

namespace friend.msg
{
	/// <summary>
	/// Network message carrying one string, name, which starts as an empty string rather than null.
	/// marshal pushes it, unmarshal replaces it, and handle calls the static handler if set.
	/// </summary>
	public class CSearchFriend : Net.Message
	{
		public delegate void Handler(CSearchFriend msg);
		public static CSearchFriend.Handler handler;
		public System.String name = string.Empty;
	
		public CSearchFriend()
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
			return 9437186;
		}
	
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(name);
			return oc;
		}
	
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			name = oc.pop_string();
			return oc;
		}
	}
}
