using Net;

namespace friend.msg
{
	/// <summary>
	/// Network message carrying one long roleId; marshal pushes it and unmarshal pops it back with
	/// pop_long. handle forwards the message to the static handler only when one is assigned.
	/// </summary>
	public class CStartFriendBattle : Net.Message
	{
		public delegate void Handler(CStartFriendBattle msg);
		public static CStartFriendBattle.Handler handler;
		public System.Int64 roleId;
	
		public CStartFriendBattle()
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
			return 9437209;
		}
	
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(roleId);
			return oc;
		}
	
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			roleId = oc.pop_long();
			return oc;
		}
	}
}
