using Net;

namespace formation.msg
{
	/// <summary>
	/// Wraps one Formation record: marshal and unmarshal pass the embedded instance, created at
	/// field initialisation, to the Octets push and pop calls. handle forwards the message to the
	/// static handler when one is set.
	/// </summary>
	public class SFormation : Message
	{
		public delegate void Handler(SFormation msg);
		public static SFormation.Handler handler;
		public Formation formation = new Formation();
	
		public SFormation()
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
			return 6291456;
		}
	
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(formation);
			return oc;
		}
	
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			oc.pop(formation);
			return oc;
		}
	}
}
