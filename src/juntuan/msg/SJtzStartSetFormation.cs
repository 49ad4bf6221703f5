/*
 * Message carrying a group id, a set of dead hero ids and a formation.msg.Formation object, in
 * that wire order.
 */
using System;
using System.Collections.Generic;
using Share;
using Net;
namespace juntuan.msg
{
	/**
	* 开始布阵
	*/
	public class SJtzStartSetFormation : Net.Message
	{
			public static Handler handler;

		/** 所在分组 */
		public int fenzuId;
		/** 已死武将 */
		public HashSet<long> deadHeros;
		/** 上阵阵型 */
		public formation.msg.Formation formation;
		public SJtzStartSetFormation()
		{
			// Both the set and the formation are created here, and unmarshal fills them in place
			// rather than replacing them.
			deadHeros = new HashSet<long>();
			formation = new formation.msg.Formation();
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
			return 26214472;
		}

		public override Octets marshal(Octets oc)
		{
			oc.push(this.fenzuId);
			oc.push(this.deadHeros.Count);
			foreach (var e1 in this.deadHeros) {
				oc.push(e1);
			}
			oc.push(this.formation);
			return oc;
		}

		public override Octets unmarshal(Octets oc)
		{
			this.fenzuId = oc.pop_int ();
			var _sz0 = oc.pop_int ();
			for (; _sz0 > 0; _sz0--) {
				var _e1 = oc.pop_long ();
				this.deadHeros.Add(_e1);
			}
			// The formation is decoded last, after the dead-hero ids, so its bytes follow the set
			// on the wire.
			oc.pop(this.formation);
			return oc;
		}

		public delegate void Handler(SJtzStartSetFormation msg);
	}
}
