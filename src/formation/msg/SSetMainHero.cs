using Net;

namespace formation.msg
{
	/// <summary>
	/// Network message carrying a single int position, written by marshal and read back by
	/// unmarshal. handle forwards the message to the static handler only when one is registered.
	/// </summary>
	public class SSetMainHero : Message
	{
		public delegate void Handler(SSetMainHero msg);
		public static SSetMainHero.Handler handler;
		public System.Int32 position;
	
		public SSetMainHero()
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
			return 6291463;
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
