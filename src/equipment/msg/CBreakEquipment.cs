/*
 * Network message carrying a set of equipment instance ids. marshal writes the set's count, then
 * each id as an int, and unmarshal reads them back in that order; handle forwards to the static
 * handler if present.
 */
using Net;

namespace equipment.msg
{
	public class CBreakEquipment : Message
	{
		public delegate void Handler(CBreakEquipment msg);
		public static CBreakEquipment.Handler handler;
		public System.Collections.Generic.HashSet<int> instanceIds = new System.Collections.Generic.HashSet<int>();
	
		public CBreakEquipment()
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
			return 19922950;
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
			// A count of zero or less skips the loop. Ids join whatever is already in the set, so
			// an id repeated on the wire is stored once.
			for (int n = oc.pop_int(); n-- > 0;)
			{
				instanceIds.Add((System.Int32)oc.pop_int());
			}
			return oc;
		}
	}
}
