/*
 * Message with no payload: marshal and unmarshal return the buffer untouched, so it carries
 * nothing beyond the number from getType. handle forwards it to the static handler when one is
 * registered.
 */
using Net;

namespace equipment.msg
{
	public class CReviewEquip : Message
	{
		public delegate void Handler(CReviewEquip msg);
		public static CReviewEquip.Handler handler;
	
		public CReviewEquip()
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
			return 19922954;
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
