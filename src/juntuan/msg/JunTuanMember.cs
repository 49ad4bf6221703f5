/*
 * Serializable legion member entry whose job field is paired with the constants 0 to 3; on the
 * wire, name is written first.
 */
using Share;
using Net;
namespace juntuan.msg
{
	/**
	* 军团成员
	*/
	public class JunTuanMember : Share.Marshal
	{
		/// <summary>
		/// These are the values job is meant to hold; neither marshal nor unmarshal checks that a
		/// decoded job is one of them.
		/// </summary>
		public const int TUANYUAN = 0;
		public const int JINGYING = 1;
		public const int FUTUANZHANG = 2;
		public const int TUANZHANG = 3;
		/** 成员id */
		public long roleId;
		/** 角色名称 */
		public string name = string.Empty;
		/** 等级 */
		public int level;
		/** 战力 */
		public int zhanli;
		/** 主将 */
		public int mainHeroTypeId;
		/** 可能在线 */
		public int lastLoginTime;
		/** 职称 */
		public int job;
		public Octets marshal(Octets oc)
		{
			// name goes first, before roleId, unlike JtzMember, where roleId leads.
			oc.push(this.name);
			oc.push(this.roleId);
			oc.push(this.level);
			oc.push(this.zhanli);
			oc.push(this.mainHeroTypeId);
			oc.push(this.lastLoginTime);
			oc.push(this.job);
			return oc;
		}

		public Octets unmarshal(Octets oc)
		{
			this.name = oc.pop_string ();
			this.roleId = oc.pop_long ();
			this.level = oc.pop_int ();
			this.zhanli = oc.pop_int ();
			this.mainHeroTypeId = oc.pop_int ();
			this.lastLoginTime = oc.pop_int ();
			this.job = oc.pop_int ();
			return oc;
		}
	}
}
