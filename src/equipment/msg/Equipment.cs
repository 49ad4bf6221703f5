/*
 * Marshal record for one equipment entry. marshal writes instanceId, equipmentId, level and exp as
 * ints and heroId as a long, and unmarshal must read them back in exactly that order.
 */
using Share;

namespace equipment.msg
{
	public class Equipment : Marshal
	{
		public System.Int32 instanceId;
		public System.Int32 equipmentId;
		public System.Int32 level;
		public System.Int32 exp;
		public System.Int64 heroId;
	
		public Equipment()
		{
		}
	
		public Octets marshal(Octets oc)
		{
			oc.push(instanceId);
			oc.push(equipmentId);
			oc.push(level);
			oc.push(exp);
			oc.push(heroId);
			return oc;
		}
	
		public Octets unmarshal(Octets oc)
		{
			instanceId = oc.pop_int();
			equipmentId = oc.pop_int();
			level = oc.pop_int();
			exp = oc.pop_int();
			heroId = oc.pop_long();
			return oc;
		}
	}
}
