/*
 * Serializable group pairing: a group id, two legion names with their zhanli, and a win flag for
 * each side.
 */
using Share;
using Net;
namespace juntuan.msg
{
	/**
	* 本阶段的分组,机器人的战力是假的
	*/
	public class JuntuanzhanFenzu : Share.Marshal
	{
		/** 分组id */
		public int fenzuId;
		/** 军团1 */
		public string juntuan1 = string.Empty;
		/** 军团1战力 */
		public int juntuanZhanli1;
		/** 军团2 */
		public string juntuan2 = string.Empty;
		/** 军团2战力 */
		public int juntuanZhanli2;
		/** 军团是否胜利 */
		public bool is1win;
		/** 军团2是否胜利 */
		public bool is2win;
		public Octets marshal(Octets oc)
		{
			// Fields go out side by side: name then zhanli for legion 1, the same for legion 2,
			// then both flags. is1win and is2win are separate bools, so the code does not force
			// exactly one of them to be true.
			oc.push(this.fenzuId);
			oc.push(this.juntuan1);
			oc.push(this.juntuanZhanli1);
			oc.push(this.juntuan2);
			oc.push(this.juntuanZhanli2);
			oc.push(this.is1win);
			oc.push(this.is2win);
			return oc;
		}

		public Octets unmarshal(Octets oc)
		{
			this.fenzuId = oc.pop_int ();
			this.juntuan1 = oc.pop_string ();
			this.juntuanZhanli1 = oc.pop_int ();
			this.juntuan2 = oc.pop_string ();
			this.juntuanZhanli2 = oc.pop_int ();
			this.is1win = oc.pop_bool ();
			this.is2win = oc.pop_bool ();
			return oc;
		}
	}
}
