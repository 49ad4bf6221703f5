using Net;

namespace formation.msg
{
	/// <summary>
	/// Network message carrying one long heroId. marshal pushes it as a long and unmarshal reads it
	/// with pop_long to match; handle forwards the message to the static handler if set.
	/// </summary>
	public class SMainHeroChanged : Message
	{
		public delegate void Handler(SMainHeroChanged msg);
		public static SMainHeroChanged.Handler handler;
		public System.Int64 heroId;
	
		public SMainHeroChanged()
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
			return 6291464;
		}
	
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(heroId);
			return oc;
		}
	
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			heroId = oc.pop_long();
			return oc;
		}
	}
}
