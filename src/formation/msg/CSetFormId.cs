using Net;

namespace formation.msg
{
	/// <summary>
	/// Network message carrying a single int formId; marshal pushes it and unmarshal pops it back.
	/// handle forwards the message to the static handler only when one is registered.
	/// </summary>
	public class CSetFormId : Message
	{
		public delegate void Handler(CSetFormId msg);
		public static CSetFormId.Handler handler;
		public System.Int32 formId;
	
		public CSetFormId()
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
			return 6291465;
		}
	
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(formId);
			return oc;
		}
	
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			formId = oc.pop_int();
			return oc;
		}
	}
}
