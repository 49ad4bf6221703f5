using Net;

namespace formation.msg
{
	/// <summary>
	/// Network message carrying a single int formId, pushed by marshal and popped by unmarshal.
	/// handle passes the message to the static handler only when one has been assigned.
	/// </summary>
	public class SSetFormId : Message
	{
		public delegate void Handler(SSetFormId msg);
		public static SSetFormId.Handler handler;
		public System.Int32 formId;
	
		public SSetFormId()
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
			return 6291466;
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
