/*
 * Serializable level and exp pair, written level first and read back in that same order.
 */
using Share;
using Net;
namespace juntuan.msg
{
	/**
	* 军团科技
	*/
	public class JunTuanKeJi : Share.Marshal
	{
		/** 等级 */
		public int level;
		/** 经验 */
		public int exp;
		public Octets marshal(Octets oc)
		{
			oc.push(this.level);
			oc.push(this.exp);
			return oc;
		}

		public Octets unmarshal(Octets oc)
		{
			this.level = oc.pop_int ();
			this.exp = oc.pop_int ();
			return oc;
		}
	}
}
