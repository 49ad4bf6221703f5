/*
 * Serializable hero snapshot with ID 1, plus type codes TYPE_HERO and TYPE_NPC for its type field.
 * The fields, from the ids and a byte slot index through name, hp, shiqi, speed and attack data,
 * are written and read in declaration order.
 */
namespace battle.msg
{
	public class Hero : Share.Marshal 
	{
		public const int ID = 1;

		public const int TYPE_HERO = 0;
		public const int TYPE_NPC = 1;

		public int type;
		public int id;
		public byte posIdex;
		public int typeId;
		/// <summary>
		/// Starts as an empty string rather than null, so name is set on a freshly constructed
		/// Hero.
		/// </summary>
		public string name = string.Empty;
		public int hp;
		public int hpMax;
		public int shiqi;
		public float speed;
		public int normalAtkId;
		public float normalAtkRange;
		public int activeSkillId;

		public Hero()
		{
		}

		public Share.Octets marshal(Share.Octets os)
		{
			os.push(type);
			os.push(id);
			os.push(posIdex);
			os.push(typeId);
			os.push(name);
			os.push(hp);
			os.push(hpMax);
			os.push(shiqi);
			os.push(speed);
			os.push(normalAtkId);
			os.push(normalAtkRange);
			os.push(activeSkillId);
			return os;
		}

		public Share.Octets unmarshal(Share.Octets os)
		{
			type = os.pop_int();
			id = os.pop_int();
			posIdex = os.pop_byte();
			typeId = os.pop_int();
			name = os.pop_string();
			hp = os.pop_int();
			hpMax = os.pop_int();
			shiqi = os.pop_int();
			// speed and normalAtkRange are floats and the other fields are ints, a byte or a
			// string, so each pop must use the same type as its push.
			speed = os.pop_float();
			normalAtkId = os.pop_int();
			normalAtkRange = os.pop_float();
			activeSkillId = os.pop_int();
			return os;
		}
	}
}
