/*
 * Message carrying a page of legion summaries: a total, a start index, and a count-prefixed list
 * of JunTuanInfo.
 */
using System;
using System.Collections.Generic;
using Share;
using Net;
namespace juntuan.msg
{
	/**
	* 请求军团信息
	*/
	public class SGetJunTuanList : Net.Message
	{
			public static Handler handler;

		/** 总数 */
		public int total;
		/** 超始下标 */
		public int index;
		/** info */
		public List<JunTuanInfo> juntuans;
		public SGetJunTuanList()
		{
			juntuans = new List<JunTuanInfo>();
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
			return 26214406;
		}

		public override Octets marshal(Octets oc)
		{
			// index is written before total, the opposite of declaration order, and unmarshal
			// reads them in that same order.
			oc.push(this.index);
			oc.push(this.total);
			oc.push(this.juntuans.Count);
			foreach (var e2 in this.juntuans) {
				oc.push(e2);
			}
			return oc;
		}

		public override Octets unmarshal(Octets oc)
		{
			this.index = oc.pop_int ();
			this.total = oc.pop_int ();
			// This list count is separate from total; nothing in the code ties the two together.
			var _sz3 = oc.pop_int ();
			for (; _sz3 > 0; _sz3--) {
				var _e2 = new JunTuanInfo();
				oc.pop(_e2);
				this.juntuans.Add(_e2);
			}
			return oc;
		}

		public delegate void Handler(SGetJunTuanList msg);
	}
}
