/*
 * Serializable donation record: name, type, item count, and the level before and after, in a fixed
 * wire order.
 */
using Share;
using Net;
namespace juntuan.msg
{
	/**
	* 军团建设的捐献记录
	*/
	public class JunTuanJianSheRecord : Share.Marshal
	{
		/** 角色名字 */
		public string name = string.Empty;
		/** 类型,1-金币，2-招募 */
		public int type;
		/** 物品数量 */
		public int itemNum;
		/** 原始等级 */
		public int oldLevel;
		/** 当前等级 */
		public int newLevel;
		public Octets marshal(Octets oc)
		{
			oc.push(this.name);
			oc.push(this.type);
			oc.push(this.itemNum);
			oc.push(this.oldLevel);
			oc.push(this.newLevel);
			return oc;
		}

		public Octets unmarshal(Octets oc)
		{
			this.name = oc.pop_string ();
			// type is decoded as a plain int; nothing here limits it to the values listed on the
			// field.
			this.type = oc.pop_int ();
			this.itemNum = oc.pop_int ();
			this.oldLevel = oc.pop_int ();
			this.newLevel = oc.pop_int ();
			return oc;
		}
	}
}
