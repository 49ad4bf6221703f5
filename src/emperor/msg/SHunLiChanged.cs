/*
 * Carries one int, hunLi, as a network message: marshal writes it, unmarshal reads it back into
 * the field, and handle passes the message to the static handler only when one is set.
 */
using Net;

namespace emperor.msg
{
	public class SHunLiChanged : Message
	{
		public delegate void Handler(SHunLiChanged msg);
		public static SHunLiChanged.Handler handler;
		public System.Int32 hunLi;
	
		public SHunLiChanged()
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
			return 4194312;
		}
	
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(hunLi);
			return oc;
		}
	
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			hunLi = oc.pop_int();
			return oc;
		}
	}
}
