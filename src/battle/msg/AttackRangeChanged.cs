/*
 * Record ID 8 with id, areaId and a float range, in that wire order. range uses pop_float, so a
 * changed field type on one side misaligns the read.
 */
namespace battle.msg
{
	public class AttackRangeChanged : Share.Marshal 
	{
		public const int ID = 8;

		public int id;
		public int areaId;
		public float range;

		public AttackRangeChanged()
		{
		}

		public Share.Octets marshal(Share.Octets os)
		{
			os.push(id);
			os.push(areaId);
			os.push(range);
			return os;
		}

		public Share.Octets unmarshal(Share.Octets os)
		{
			id = os.pop_int();
			areaId = os.pop_int();
			range = os.pop_float();
			return os;
		}
	}
}
