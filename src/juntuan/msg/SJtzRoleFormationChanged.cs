/*
 * Message carrying a role id and a count-prefixed list of JtzHeroInfo that makes up the new
 * lineup.
 */
using System;
using System.Collections.Generic;
using Share;
using Net;
namespace juntuan.msg
{
	/**
	* 角色阵型改变
	*/
	public class SJtzRoleFormationChanged : Net.Message
	{
			public static Handler handler;

		/** 角色id */
		public long roleId;
		/** 新的阵型 */
		public List<JtzHeroInfo> heros;
		public SJtzRoleFormationChanged()
		{
			heros = new List<JtzHeroInfo>();
		}
		public override void handle()
		{
			if(handler != null)
			{
				handler(this);
			}
		}

		public override int getType()
		{
			return 26214476;
		}

		public override Octets marshal(Octets oc)
		{
			oc.push(this.roleId);
			oc.push(this.heros.Count);
			foreach (var e1 in this.heros) {
				oc.push(e1);
			}
			return oc;
		}

		public override Octets unmarshal(Octets oc)
		{
			this.roleId = oc.pop_long ();
			var _sz0 = oc.pop_int ();
			// Entries are appended to heros in wire order, so the receiving list keeps the
			// sender's list order.
			for (; _sz0 > 0; _sz0--) {
				var _e1 = new JtzHeroInfo();
				oc.pop(_e1);
				this.heros.Add(_e1);
			}
			return oc;
		}

		public delegate void Handler(SJtzRoleFormationChanged msg);
	}
}
