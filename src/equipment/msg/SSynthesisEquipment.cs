using Net;

namespace equipment.msg
{
	/// <summary>
	/// Network message carrying an int-to-int map, encoded as the entry count followed by key and
	/// value pairs. handle forwards to the static handler when one is registered.
	/// </summary>
	public class SSynthesisEquipment : Message
	{
		public delegate void Handler(SSynthesisEquipment msg);
		public static SSynthesisEquipment.Handler handler;
		public System.Collections.Generic.Dictionary<int, int> mapEquipmentIds = new System.Collections.Generic.Dictionary<int, int>();

		public SSynthesisEquipment()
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
			return 19922949;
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
				// Arguments are evaluated left to right, so each key is popped before its value; a
				// key repeated on the wire makes Dictionary.Add throw.
				mapEquipmentIds.Add((System.Int32)oc.pop_int(), (System.Int32)oc.pop_int());
			}
			return oc;
		}
	}
}
