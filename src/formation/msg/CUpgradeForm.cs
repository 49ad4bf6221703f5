using Net;

namespace formation.msg
{
	/// <summary>
	/// Network message carrying two ints, formId then itemNum, in that wire order. unmarshal pops
	/// them in the same sequence, and handle forwards to the static handler only if one exists.
	/// </summary>
	public class CUpgradeForm : Message
	{
		public delegate void Handler(CUpgradeForm msg);
		public static CUpgradeForm.Handler handler;
		public System.Int32 formId;
		public System.Int32 itemNum;
	
		public CUpgradeForm()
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
			return 6291468;
		}
	
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(formId);
			oc.push(itemNum);
			return oc;
		}
	
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			formId = oc.pop_int();
			itemNum = oc.pop_int();
			return oc;
		}
	}
}
