/*
 * Serializable member entry with an id, hero type, level, name and dead flag.
 */
using Share;
using Net;
namespace juntuan.msg
{
	/**
	* 军团成员
	*/
	public class JtzMember : Share.Marshal
	{
		/** 成员id */
		public long roleId;
		/** 角色名称 */
		public string name = string.Empty;
		/** 英雄类型 */
		public int mainHeroTypeId;
		/** 等级 */
		public int level;
		/** 本轮中是否死了 */
		public bool dead;
		public Octets marshal(Octets oc)
		{
			// Wire order is roleId, mainHeroTypeId, level, name, dead, which differs from
			// declaration order; unmarshal follows the same wire order.
			oc.push(this.roleId);
			oc.push(this.mainHeroTypeId);
			oc.push(this.level);
			oc.push(this.name);
			oc.push(this.dead);
			return oc;
		}

		public Octets unmarshal(Octets oc)
		{
			this.roleId = oc.pop_long ();
			this.mainHeroTypeId = oc.pop_int ();
			this.level = oc.pop_int ();
			this.name = oc.pop_string ();
			this.dead = oc.pop_bool ();
			return oc;
		}
	}
}
