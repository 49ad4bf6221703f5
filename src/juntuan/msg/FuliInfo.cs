/*
 * Serializable pair of ints, num then time, written and read through Octets in the same order.
 */
using Share;
using Net;
namespace juntuan.msg
{
	/**
	* 福利信息
	*/
	public class FuliInfo : Share.Marshal
	{
		/** 数量 */
		public int num;
		/** 领取时间 */
		public int time;
		public Octets marshal(Octets oc)
		{
			oc.push(this.num);
			oc.push(this.time);
			return oc;
		}

		public Octets unmarshal(Octets oc)
		{
			this.num = oc.pop_int ();
			this.time = oc.pop_int ();
			return oc;
		}
	}
}
