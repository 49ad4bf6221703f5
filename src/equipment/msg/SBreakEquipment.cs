/*
 * Network message carrying a set of int instance ids, encoded as the count followed by each id.
 * handle passes the message to the static handler if one is registered.
 */
using Net;

namespace equipment.msg
{
	public class SBreakEquipment : Message
	{
		public delegate void Handler(SBreakEquipment msg);
		public static SBreakEquipment.Handler handler;
		public System.Collections.Generic.HashSet<int> instanceIds = new System.Collections.Generic.HashSet<int>();

		public SBreakEquipment()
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
			return 19922951;
		}
	
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(instanceIds.Count);
			foreach (System.Int32 v in instanceIds)
			{
				oc.push(v);
			}
			return oc;
		}
	
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			// A non-positive count reads nothing; ids are added to the existing set, so a repeated
			// id is kept once.
			for (int n = oc.pop_int(); n-- > 0;)
			{
				instanceIds.Add((System.Int32)oc.pop_int());
			}
			return oc;
		}
	}
}
