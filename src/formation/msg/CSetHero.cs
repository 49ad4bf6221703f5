using Net;

namespace formation.msg
{
	/// <summary>
	/// Network message carrying an int position and a long heroId, in that order on the wire.
	/// unmarshal must pop the int before the long to stay aligned; handle calls the static handler
	/// if set.
	/// </summary>
	public class CSetHero : Message
	{
		public delegate void Handler(CSetHero msg);
		public static CSetHero.Handler handler;
		public System.Int32 position;
		public System.Int64 heroId;
	
		public CSetHero()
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
			return 6291458;
		}
	
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(position);
			oc.push(heroId);
			return oc;
		}
	
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			position = oc.pop_int();
			heroId = oc.pop_long();
			return oc;
		}
	}
}
