using Net;

namespace equipment.msg
{
	/// <summary>
	/// Network message carrying an int-to-int map, mapEquipmentIds. marshal writes the entry count,
	/// then each key followed by its value, and unmarshal rebuilds the map from that layout; handle
	/// forwards to the static handler if set.
	/// </summary>
	public class CSynthesisEquipment : Message
	{
		public delegate void Handler(CSynthesisEquipment msg);
		public static CSynthesisEquipment.Handler handler;
		public System.Collections.Generic.Dictionary<int, int> mapEquipmentIds = new System.Collections.Generic.Dictionary<int, int>();
	
		public CSynthesisEquipment()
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
			return 19922948;
		}
	
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(mapEquipmentIds.Count);
			foreach (System.Collections.Generic.KeyValuePair<System.Int32, System.Int32> it in mapEquipmentIds)
			{
				oc.push(it.Key);
				oc.push(it.Value);
			}
			return oc;
		}
	
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			for (int n = oc.pop_int(); n-- > 0;)
			{
				// C# evaluates arguments left to right, so the key is popped before the value. A
				// key repeated on the wire makes Dictionary.Add throw.
				mapEquipmentIds.Add((System.Int32)oc.pop_int(), (System.Int32)oc.pop_int());
			}
			return oc;
		}
	}
}
