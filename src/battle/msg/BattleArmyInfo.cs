/*
 * Describes one battle unit: a type code matching TYPE_HERO or TYPE_NPC, ids, a byte position, an
 * auto flag, an hp percentage and an opaque Octets payload. All are written and read in
 * declaration order.
 */
namespace battle.msg
{
	public class BattleArmyInfo : Share.Marshal 
	{
		public const int TYPE_HERO = 0;
		public const int TYPE_NPC = 1;

		public int type;
		public int id;
		public byte posIndex;
		public int typeId;
		public bool auto;
		public float hpPercent;
		public Share.Octets extra = new Share.Octets();

		public BattleArmyInfo()
		{
		}

		public Share.Octets marshal(Share.Octets os)
		{
			os.push(type);
			os.push(id);
			os.push(posIndex);
			os.push(typeId);
			os.push(auto);
			os.push(hpPercent);
			os.push(extra);
			return os;
		}

		public Share.Octets unmarshal(Share.Octets os)
		{
			type = os.pop_int();
			id = os.pop_int();
			posIndex = os.pop_byte();
			typeId = os.pop_int();
			auto = os.pop_bool();
			hpPercent = os.pop_float();
			// pop_octets returns a buffer that replaces the field's initial instance. extra is the
			// last field, after all the scalar fields.
			extra = os.pop_octets();
			return os;
		}
	}
}
