using Net;

namespace formation.msg
{
	/// <summary>
	/// Network message carrying two ints, pos1 then pos2, written and read in that order. Swapping
	/// the pop order would exchange the fields; handle forwards to the static handler if set.
	/// </summary>
	public class CSwapPosition : Message
	{
		public delegate void Handler(CSwapPosition msg);
		public static CSwapPosition.Handler handler;
		public System.Int32 pos1;
		public System.Int32 pos2;
	
		public CSwapPosition()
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
			return 6291470;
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
