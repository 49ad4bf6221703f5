using Net;

namespace formation.msg
{
	/// <summary>
	/// Network message carrying a set of int form ids, encoded as the count followed by each id.
	/// handle forwards to the static handler when one is assigned.
	/// </summary>
	public class SActivateForm : Message
	{
		public delegate void Handler(SActivateForm msg);
		public static SActivateForm.Handler handler;
		public System.Collections.Generic.HashSet<int> formIds = new System.Collections.Generic.HashSet<int>();
	
		public SActivateForm()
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
			return 6291467;
		}
	
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(formIds.Count);
			foreach (System.Int32 v in formIds)
			{
				oc.push(v);
			}
			return oc;
		}
	
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			// A non-positive count adds nothing, and a repeated id is stored once because it goes
			// into a set.
			for (int n = oc.pop_int(); n-- > 0;)
			{
				formIds.Add((System.Int32)oc.pop_int());
			}
			return oc;
		}
	}
}
