/*
 * Holds phase constants 10 through 16. marshal and unmarshal write and read nothing, so an
 * instance has no wire payload.
 */
using Share;
using Net;
namespace juntuan.msg
{
	/**
	* 军团噩梦的阶段
	*/
	public class JunTuanZhanPhase : Share.Marshal
	{
		/** 结束 */
		public const int End = 10;
		/** 报名阶段 */
		public const int BAOMING = 11;
		/** 唯一切磋 */
		public const int TOP16 = 12;
		/** 生死对决 */
		public const int TOP8 = 13;
		/** 胜者组四强对决 */
		public const int TOP4 = 14;
		/** 胜者组亚军决赛 */
		public const int TOP2 = 15;
		/** 冠军决赛 */
		public const int TOP1 = 16;
		public Octets marshal(Octets oc)
		{
			return oc;
		}

		public Octets unmarshal(Octets oc)
		{
			return oc;
		}
	}
}
