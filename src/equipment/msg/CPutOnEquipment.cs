/*
 * Network message pairing a long heroId with a set of int instance ids. The wire order is heroId,
 * then the set count, then each id, and unmarshal must pop in that same order; handle calls the
 * static handler if it is set.
 */
using Net;

namespace equipment.msg
{
	public class CPutOnEquipment : Message
	{
		public delegate void Handler(CPutOnEquipment msg);
		public static CPutOnEquipment.Handler handler;
		public System.Int64 heroId;
		public System.Collections.Generic.HashSet<int> instanceIds = new System.Collections.Generic.HashSet<int>();
	
		public CPutOnEquipment()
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
			return 19922952;
		}
	
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(heroId);
			oc.push(instanceIds.Count);
			foreach (System.Int32 v in instanceIds)
			{
				oc.push(v);
			}
			return oc;
		}
	
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			heroId = oc.pop_long();
			// Ids are added to the existing set, so a duplicate id collapses into one entry.
			for (int n = oc.pop_int(); n-- > 0;)
			{
				instanceIds.Add((System.Int32)oc.pop_int());
			}
			return oc;
		}
	}
}
