/*
 * Serializable record of thirteen fields: exp, a short level, a long money, then ten ints from
 * yuanbao to hunLi. marshal and unmarshal list them in the same order, and each pop must match the
 * width of its push.
 */
using Share;

namespace emperor.msg
{
	public class EmperorInfo : Marshal
	{
		public int exp;

		public short level;

		public long money;

		public int yuanbao;

		public int food;

		public int nextUpdateFoodTime;

		public int maxFood;

		public int naili;

		public int nextUpdateNailiTime;

		public int vipLevel;

		public int totalPay;

		public int oldTotalPay;

		public int hunLi;

		public Octets marshal(Octets oc)
		{
			oc.push(this.exp);
			oc.push(this.level);
			oc.push(this.money);
			oc.push(this.yuanbao);
			oc.push(this.food);
			oc.push(this.nextUpdateFoodTime);
			oc.push(this.maxFood);
			oc.push(this.naili);
			oc.push(this.nextUpdateNailiTime);
			oc.push(this.vipLevel);
			oc.push(this.totalPay);
			oc.push(this.oldTotalPay);
			oc.push(this.hunLi);
			return oc;
		}

		public Octets unmarshal(Octets oc)
		{
			this.exp = oc.pop_int();
			// level is read with pop_short to match the short field. SEmperorUpdateExp carries
			// level as an int, so storing a value from it here needs an explicit cast.
			this.level = oc.pop_short();
			this.money = oc.pop_long();
			this.yuanbao = oc.pop_int();
			this.food = oc.pop_int();
			this.nextUpdateFoodTime = oc.pop_int();
			this.maxFood = oc.pop_int();
			this.naili = oc.pop_int();
			this.nextUpdateNailiTime = oc.pop_int();
			this.vipLevel = oc.pop_int();
			this.totalPay = oc.pop_int();
			this.oldTotalPay = oc.pop_int();
			this.hunLi = oc.pop_int();
			return oc;
		}
	}
}
