/*
 * Message with a result code and two sets of role ids. Each set is sent as a count followed by
 * that many longs, gong first and then fang.
 */
using System;
using System.Collections.Generic;
using Share;
using Net;
namespace juntuan.msg
{
	/**
	* 获取本回合攻防名单
	*/
	public class SGetJuntuanzhanGongfang : Net.Message
	{
		/** 成功 */
		public const int SUCCESS = 0;
		/** 错误 */
		public const int ERROR = 1;
			public static Handler handler;

		/** 结果 */
		public int resultCode;
		/** 攻 */
		public HashSet<long> gongRoles;
		/** 防 */
		public HashSet<long> fangRoles;
		public SGetJuntuanzhanGongfang()
		{
			gongRoles = new HashSet<long>();
			fangRoles = new HashSet<long>();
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
			return 26214453;
		}

		public override Octets marshal(Octets oc)
		{
			oc.push(this.resultCode);
			oc.push(this.gongRoles.Count);
			// HashSet enumeration order is not defined, so ids may go out in any order; the set
			// keeps no ordering for the wire to carry.
			foreach (var e1 in this.gongRoles) {
				oc.push(e1);
			}
			oc.push(this.fangRoles.Count);
			foreach (var e2 in this.fangRoles) {
				oc.push(e2);
			}
			return oc;
		}

		public override Octets unmarshal(Octets oc)
		{
			this.resultCode = oc.pop_int ();
			var _sz0 = oc.pop_int ();
			for (; _sz0 > 0; _sz0--) {
				var _e1 = oc.pop_long ();
				// HashSet.Add ignores a repeated id, so duplicates on the wire leave the set
				// smaller than the sent count.
				this.gongRoles.Add(_e1);
			}
			var _sz1 = oc.pop_int ();
			for (; _sz1 > 0; _sz1--) {
				var _e2 = oc.pop_long ();
				this.fangRoles.Add(_e2);
			}
			return oc;
		}

		public delegate void Handler(SGetJuntuanzhanGongfang msg);
	}
}
