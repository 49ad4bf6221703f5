/*
 * Serializable record holding a text id and a count-prefixed list of string arguments.
 */
using System;
using System.Collections.Generic;
using Share;
using Net;
namespace juntuan.msg
{
	/**
	* 战斗记录
	*/
	public class JtzRecord : Share.Marshal
	{
		/** 战场标记文本id */
		public int strId;
		/** 角色名称、英雄名称等参数 */
		public List<string> args;
		public JtzRecord()
		{
			args = new List<string>();
		}
		public Octets marshal(Octets oc)
		{
			oc.push(this.strId);
			oc.push(this.args.Count);
			foreach (var e2 in this.args) {
				oc.push(e2);
			}
			return oc;
		}

		public Octets unmarshal(Octets oc)
		{
			this.strId = oc.pop_int ();
			// The count precedes the strings; with count 2 the loop pops two strings and appends
			// them to args in wire order.
			var _sz3 = oc.pop_int ();
			for (; _sz3 > 0; _sz3--) {
				var _e2 = oc.pop_string ();
				this.args.Add(_e2);
			}
			return oc;
		}
	}
}
