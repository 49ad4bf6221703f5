/*
 * Message carrying a full battle view: group id, role entries, legion entries, role pairs, round
 * state and records. marshal and unmarshal follow the same wire order, which differs from
 * declaration order. unmarshal appends into the collections made by the constructor.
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
	public class SGetJuntuanzhanInfo : Net.Message
	{
			public static Handler handler;

		/** 自己所在的分组id */
		public int fenzuId;
		/** 进行到第几回合了 */
		public int round;
		/** 是否准备阶段 */
		public bool prepare;
		/** 当前回合剩余时间 */
		public int remainTime;
		/** 显示的玩家信息列表 */
		public List<JtzRoleInfo> showRoleInfos;
		/** 军团信息 */
		public List<JtzJuntuanInfo> juntuans;
		/** 战斗配对信息 */
		public Dictionary<long, long> rolePairs;
		/** 战斗记录 */
		public List<JtzRecord> records;
		public SGetJuntuanzhanInfo()
		{
			showRoleInfos = new List<JtzRoleInfo>();
			juntuans = new List<JtzJuntuanInfo>();
			rolePairs = new Dictionary<long, long>();
			records = new List<JtzRecord>();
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
			return 26214457;
		}

		public override Octets marshal(Octets oc)
		{
			oc.push(this.fenzuId);
			oc.push(this.showRoleInfos.Count);
			foreach (var e1 in this.showRoleInfos) {
				oc.push(e1);
			}
			oc.push(this.juntuans.Count);
			foreach (var e2 in this.juntuans) {
				oc.push(e2);
			}
			// Each pair goes out as key then value, both longs, after the pair count.
			oc.push(this.rolePairs.Count);
			foreach (var e3 in this.rolePairs) {
				oc.push(e3.Key);
				oc.push(e3.Value);
			}
			// round, prepare and remainTime sit between the pairs and the records on the wire, not
			// next to fenzuId, so both methods must keep this placement.
			oc.push(this.round);
			oc.push(this.prepare);
			oc.push(this.remainTime);
			oc.push(this.records.Count);
			foreach (var e5 in this.records) {
				oc.push(e5);
			}
			return oc;
		}

		public override Octets unmarshal(Octets oc)
		{
			this.fenzuId = oc.pop_int ();
			var _sz0 = oc.pop_int ();
			for (; _sz0 > 0; _sz0--) {
				var _e1 = new JtzRoleInfo();
				oc.pop(_e1);
				this.showRoleInfos.Add(_e1);
			}
			var _sz1 = oc.pop_int ();
			for (; _sz1 > 0; _sz1--) {
				var _e2 = new JtzJuntuanInfo();
				oc.pop(_e2);
				this.juntuans.Add(_e2);
			}
			var _sz2 = oc.pop_int ();
			for (; _sz2 > 0; _sz2--) {
				var _k3 = oc.pop_long ();
				var _v3 = oc.pop_long ();
				// Dictionary.Add throws if the same key arrives twice, so a payload with a
				// repeated key fails partway through decoding.
				this.rolePairs.Add(_k3, _v3);
			}
			this.round = oc.pop_int ();
			this.prepare = oc.pop_bool ();
			this.remainTime = oc.pop_int ();
			// Records are the last block; each one is decoded into a fresh JtzRecord.
			var _sz4 = oc.pop_int ();
			for (; _sz4 > 0; _sz4--) {
				var _e5 = new JtzRecord();
				oc.pop(_e5);
				this.records.Add(_e5);
			}
			return oc;
		}

		public delegate void Handler(SGetJuntuanzhanInfo msg);
	}
}
