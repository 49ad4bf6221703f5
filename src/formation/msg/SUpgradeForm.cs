using Net;

namespace formation.msg
{
	/// <summary>
	/// Network message carrying two ints, formId then exp, in that wire order. unmarshal pops them
	/// in the same sequence, and handle forwards to the static handler only if one exists.
	/// </summary>
	public class SUpgradeForm : Message
	{
		public delegate void Handler(SUpgradeForm msg);
		public static SUpgradeForm.Handler handler;
		public System.Int32 formId;
		public System.Int32 exp;
	
		public SUpgradeForm()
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
			return 6291469;
		}
	
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(formId);
			oc.push(exp);
			return oc;
		}
	
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			formId = oc.pop_int();
			exp = oc.pop_int();
			return oc;
		}
	}
}
