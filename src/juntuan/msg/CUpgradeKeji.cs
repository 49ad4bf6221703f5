/*
 * Message with two ints, type and itemNum, which handle forwards to the registered static handler.
 */
using Share;
using Net;
namespace juntuan.msg
{
	/**
	* 升级军团科技
	*/
	public class CUpgradeKeji : Net.Message
	{
			public static Handler handler;

		/** 1金币 2招募 */
		public int type;
		/** 物品数量 */
		public int itemNum;
		public override void handle()
		{
			if(handler != null)
			{
				handler(this);
			}
		}

		public override int getType()
		{
			return 26214437;
		}

		public override Octets marshal(Octets oc)
		{
			// itemNum goes on the wire before type, the reverse of declaration order. unmarshal
			// reads in that same order, so both methods must change together.
			oc.push(this.itemNum);
			oc.push(this.type);
			return oc;
		}

		public override Octets unmarshal(Octets oc)
		{
			this.itemNum = oc.pop_int ();
			this.type = oc.pop_int ();
			return oc;
		}

		public delegate void Handler(CUpgradeKeji msg);
	}
}
