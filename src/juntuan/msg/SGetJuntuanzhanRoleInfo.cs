/*
 * Message carrying only a count-prefixed list of JtzRoleInfo entries.
 */
using System;
using System.Collections.Generic;
using Share;
using Net;
namespace juntuan.msg
{
	/**
	* 获取军团战详细信息
	*/
	public class SGetJuntuanzhanRoleInfo : Net.Message
	{
			public static Handler handler;

		/** 玩家信息列表 */
		public List<JtzRoleInfo> roleInfos;
		public SGetJuntuanzhanRoleInfo()
		{
			roleInfos = new List<JtzRoleInfo>();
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
			return 26214459;
		}

		public override Octets marshal(Octets oc)
		{
			oc.push(this.roleInfos.Count);
			foreach (var e1 in this.roleInfos) {
				oc.push(e1);
			}
			return oc;
		}

		public override Octets unmarshal(Octets oc)
		{
			// Each entry is decoded into a new JtzRoleInfo and appended; a count of 2 yields two
			// entries in wire order, and a count at or below zero yields none.
			var _sz0 = oc.pop_int ();
			for (; _sz0 > 0; _sz0--) {
				var _e1 = new JtzRoleInfo();
				oc.pop(_e1);
				this.roleInfos.Add(_e1);
			}
			return oc;
		}

		public delegate void Handler(SGetJuntuanzhanRoleInfo msg);
	}
}
