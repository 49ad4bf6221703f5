using Net;

namespace formation.msg
{
	/// <summary>
	/// Network message carrying a single int, heroNum; marshal pushes it and unmarshal pops it back
	/// into the field. handle invokes the static handler only when one has been registered,
	/// otherwise nothing happens.
	/// </summary>
	public class SHeroNumChanged : Message
	{
		public delegate void Handler(SHeroNumChanged msg);
		public static SHeroNumChanged.Handler handler;
		public System.Int32 heroNum;
	
		public SHeroNumChanged()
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
			return 6291457;
		}
	
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(heroNum);
			return oc;
		}
	
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			heroNum = oc.pop_int();
			return oc;
		}
	}
}
