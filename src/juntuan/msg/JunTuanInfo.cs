/*
 * Serializable legion summary of two strings, three counts or totals and a rank; SGetJunTuanList
 * carries a list of these.
 */
using Share;
using Net;
namespace juntuan.msg
{
	/**
	* 军团信息
	*/
	public class JunTuanInfo : Share.Marshal
	{
		/** 名称 */
		public string name = string.Empty;
		/** 团长 */
		public string tuanZhangName = string.Empty;
		/** 当前成员 */
		public int currentTuanYuan;
		/** 最大人数 */
		public int maxTuanYuan;
		/** 总战力 */
		public long zhanli;
		/** rank */
		public int rank;
		public Octets marshal(Octets oc)
		{
			oc.push(this.name);
			oc.push(this.tuanZhangName);
			oc.push(this.currentTuanYuan);
			oc.push(this.maxTuanYuan);
			// zhanli is a long while the neighbouring fields are ints, so it is pushed and popped
			// with the long variant.
			oc.push(this.zhanli);
			oc.push(this.rank);
			return oc;
		}

		public Octets unmarshal(Octets oc)
		{
			this.name = oc.pop_string ();
			this.tuanZhangName = oc.pop_string ();
			this.currentTuanYuan = oc.pop_int ();
			this.maxTuanYuan = oc.pop_int ();
			this.zhanli = oc.pop_long ();
			this.rank = oc.pop_int ();
			return oc;
		}
	}
}
