/*
 * Message carrying a role id and a map from hero id (long) to a float hp value, sent as a count
 * followed by key-value pairs.
 */
using System;
using System.Collections.Generic;
using Share;
using Net;
namespace juntuan.msg
{
	/**
	* 部分英雄血量改变
	*/
	public class SJtzHeroHpChanged : Net.Message
	{
			public static Handler handler;

		/** 玩家 */
		public long roleId;
		/** hp改变 */
		public Dictionary<long, float> heroHps;
		public SJtzHeroHpChanged()
		{
			heroHps = new Dictionary<long, float>();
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
			return 26214475;
		}

		public override Octets marshal(Octets oc)
		{
			oc.push(this.roleId);
			oc.push(this.heroHps.Count);
			foreach (var e1 in this.heroHps) {
				oc.push(e1.Key);
				oc.push(e1.Value);
			}
			return oc;
		}

		public override Octets unmarshal(Octets oc)
		{
			this.roleId = oc.pop_long ();
			var _sz0 = oc.pop_int ();
			for (; _sz0 > 0; _sz0--) {
				var _k1 = oc.pop_long ();
				var _v1 = oc.pop_float ();
				// Dictionary.Add throws on a repeated hero id, so each key must appear only once
				// in the payload; a count of 0 leaves the map empty.
				this.heroHps.Add(_k1, _v1);
			}
			return oc;
		}

		public delegate void Handler(SJtzHeroHpChanged msg);
	}
}
