using Net;

namespace formation.msg
{
	/// <summary>
	/// Network message carrying three ints: formId, pos1 and pos2. marshal writes them in that
	/// order, and unmarshal must read them back in the same order to fill the right fields; handle
	/// calls the static handler when it is set.
	/// </summary>
	public class CSwapPositionInForm : Message
	{
		public delegate void Handler(CSwapPositionInForm msg);
		public static CSwapPositionInForm.Handler handler;
		public System.Int32 formId;
		public System.Int32 pos1;
		public System.Int32 pos2;
	
		public CSwapPositionInForm()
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
			return 6291460;
		}
	
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(formId);
			oc.push(pos1);
			oc.push(pos2);
			return oc;
		}
	
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			formId = oc.pop_int();
			pos1 = oc.pop_int();
			pos2 = oc.pop_int();
			return oc;
		}
	}
}
