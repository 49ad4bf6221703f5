/*
 * Serializable player entry: id, hero type, name, zhanli, winNum, a count-prefixed list of
 * JtzHeroInfo, then the dead flag. marshal and unmarshal walk these in the same order. The heros
 * list is created in the constructor so that unmarshal can append to it.
 */
using System;
using System.Collections.Generic;
using Share;
using Net;
namespace juntuan.msg
{
	/**
	* 玩家信息
	*/
	public class JtzRoleInfo : Share.Marshal
	{
		/** 角色id */
		public long roleId;
		/** 英雄类型id */
		public int mailHeroTypeId;
		/** 名称 */
		public string name = string.Empty;
		/** 战力 */
		public int zhanli;
		/** 战场内的连胜次数 */
		public int winNum;
		/** 体力和英雄列表 */
		public List<JtzHeroInfo> heros;
		/** 是否死了 */
		public bool dead;
		public JtzRoleInfo()
		{
			heros = new List<JtzHeroInfo>();
		}
		public Octets marshal(Octets oc)
		{
			oc.push(this.roleId);
			oc.push(this.mailHeroTypeId);
			oc.push(this.name);
			oc.push(this.zhanli);
			oc.push(this.winNum);
			oc.push(this.heros.Count);
			foreach (var e1 in this.heros) {
				oc.push(e1);
			}
			// dead comes after the hero list, so a reader must consume every hero entry before it
			// can reach this flag.
			oc.push(this.dead);
			return oc;
		}

		public Octets unmarshal(Octets oc)
		{
			this.roleId = oc.pop_long ();
			this.mailHeroTypeId = oc.pop_int ();
			this.name = oc.pop_string ();
			this.zhanli = oc.pop_int ();
			this.winNum = oc.pop_int ();
			var _sz0 = oc.pop_int ();
			for (; _sz0 > 0; _sz0--) {
				var _e1 = new JtzHeroInfo();
				oc.pop(_e1);
				this.heros.Add(_e1);
			}
			this.dead = oc.pop_bool ();
			return oc;
		}
	}
}
