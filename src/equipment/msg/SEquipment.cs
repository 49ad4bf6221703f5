/*
 * Network message carrying a list of Equipment records, encoded as a count followed by each
 * record's own marshal layout. handle forwards to the static handler when one is set.
 */
using Net;

namespace equipment.msg
{
	public class SEquipment : Message
	{
		public delegate void Handler(SEquipment msg);
		public static SEquipment.Handler handler;
		public System.Collections.Generic.List<Equipment> equipments = new System.Collections.Generic.List<Equipment>();
	
		public SEquipment()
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
			return 19922944;
		}
	
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(equipments.Count);
			foreach (Equipment v in equipments)
			{
				oc.push(v);
			}
			return oc;
		}
	
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			for (int n = oc.pop_int(); n-- > 0;)
			{
				// Each entry gets a new Equipment so list elements are distinct objects; entries
				// are appended after anything already in the list.
				Equipment tmp = new Equipment();
				oc.pop(tmp);
				equipments.Add(tmp);
			}
			return oc;
		}
	}
}
