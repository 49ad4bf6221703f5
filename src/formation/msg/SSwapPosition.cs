using Net;

namespace formation.msg
{
	/// <summary>
	/// Network message carrying two ints, pos1 then pos2, written and read in that order. Reversing
	/// the pops would swap the fields; handle forwards to the static handler when it is set.
	/// </summary>
	public class SSwapPosition : Message
	{
		public delegate void Handler(SSwapPosition msg);
		public static SSwapPosition.Handler handler;
		public System.Int32 pos1;
		public System.Int32 pos2;
	
		public SSwapPosition()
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
			return 6291471;
		}
	
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(pos1);
			oc.push(pos2);
			return oc;
		}
	
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			pos1 = oc.pop_int();
			pos2 = oc.pop_int();
			return oc;
		}
	}
}
