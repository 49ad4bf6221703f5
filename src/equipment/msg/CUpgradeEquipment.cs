/*
 * Network message with two ints, instanceId then itemNum, written and read in that order. handle
 * invokes the static handler only when one has been assigned, otherwise the message is dropped
 * silently.
 */
using Net;

namespace equipment.msg
{
	public class CUpgradeEquipment : Message
	{
		public delegate void Handler(CUpgradeEquipment msg);
		public static CUpgradeEquipment.Handler handler;
		public System.Int32 instanceId;
		public System.Int32 itemNum;
	
		public CUpgradeEquipment()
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
			return 19922946;
		}
	
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(instanceId);
			oc.push(itemNum);
			return oc;
		}
	
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			instanceId = oc.pop_int();
			itemNum = oc.pop_int();
			return oc;
		}
	}
}
