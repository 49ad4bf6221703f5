/*
 * Wraps a single Equipment record: marshal and unmarshal pass the embedded instance, created when
 * the field is initialised, to the Octets push and pop calls, and handle forwards to the static
 * handler when set.
 */
using Net;

namespace equipment.msg
{
	public class SAddEquipment : Message
	{
		public delegate void Handler(SAddEquipment msg);
		public static SAddEquipment.Handler handler;
		public Equipment equipment = new Equipment();
	
		public SAddEquipment()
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
			return 19922945;
		}
	
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(equipment);
			return oc;
		}
	
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			oc.pop(equipment);
			return oc;
		}
	}
}
