/*
 * Network message holding three ints, instanceId, level and exp, written and read in that fixed
 * order. handle invokes the static handler only when one is set; otherwise nothing happens.
 */
using Net;

namespace equipment.msg
{
	public class SUpgradeEquipment : Message
	{
		public delegate void Handler(SUpgradeEquipment msg);
		public static SUpgradeEquipment.Handler handler;
		public System.Int32 instanceId;
		public System.Int32 level;
		public System.Int32 exp;
	
		public SUpgradeEquipment()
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
			return 19922947;
		}
	
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(instanceId);
			oc.push(level);
			oc.push(exp);
			return oc;
		}
	
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			instanceId = oc.pop_int();
			level = oc.pop_int();
			exp = oc.pop_int();
			return oc;
		}
	}
}
