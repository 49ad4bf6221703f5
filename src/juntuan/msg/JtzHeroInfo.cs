/*
 * Serializable hero entry: a long id, three ints and a float, written and read in one fixed order.
 */
using Share;
using Net;
namespace juntuan.msg
{
	public class JtzHeroInfo : Share.Marshal
	{
		/** 英雄id */
		public long id;
		/** 原型id */
		public int typeId;
		/** 进阶等级 */
		public int jinjie;
		/** 等级 */
		public int level;

		public float hpPercent;

		public Octets marshal(Octets oc)
		{
			oc.push(this.id);
			oc.push(this.typeId);
			oc.push(this.jinjie);
			oc.push(this.level);
			// hpPercent travels as a float and is read back with pop_float, so its type must match
			// on both sides.
			oc.push(this.hpPercent);
			return oc;
		}

		public Octets unmarshal(Octets oc)
		{
			this.id = oc.pop_long ();
			this.typeId = oc.pop_int ();
			this.jinjie = oc.pop_int ();
			this.level = oc.pop_int ();
			this.hpPercent = oc.pop_float ();
			return oc;
		}
	}
}
