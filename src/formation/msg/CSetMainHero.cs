using Net;

namespace formation.msg
{
	/// <summary>
	/// Network message carrying a single int position, written by marshal and read back by
	/// unmarshal. handle passes the message to the static handler only when one has been assigned.
	/// </summary>
	public class CSetMainHero : Message
	{
		public delegate void Handler(CSetMainHero msg);
		public static CSetMainHero.Handler handler;
		public System.Int32 position;
	
		public CSetMainHero()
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
			return 6291462;
		}
	
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(position);
			return oc;
		}
	
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			position = oc.pop_int();
			return oc;
		}
	}
}
