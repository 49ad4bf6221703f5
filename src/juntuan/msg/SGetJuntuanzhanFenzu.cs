/*
 * Message carrying a phase int followed by a count-prefixed list of JuntuanzhanFenzu groups.
 */
using System;
using System.Collections.Generic;
using Share;
using Net;
namespace juntuan.msg
{
	/**
	* 获取本阶段的分组
	*/
	public class SGetJuntuanzhanFenzu : Net.Message
	{
			public static Handler handler;

		/** 阶段 */
		public int phase;
		/** 分组 */
		public List<JuntuanzhanFenzu> fenzus;
		public SGetJuntuanzhanFenzu()
		{
			fenzus = new List<JuntuanzhanFenzu>();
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
			return 26214450;
		}

		public override Octets marshal(Octets oc)
		{
			oc.push(this.phase);
			oc.push(this.fenzus.Count);
			foreach (var e1 in this.fenzus) {
				oc.push(e1);
			}
			return oc;
		}

		public override Octets unmarshal(Octets oc)
		{
			this.phase = oc.pop_int ();
			// Reads the group count after phase, then decodes each group into a new object and
			// appends it; a zero count leaves fenzus empty.
			var _sz0 = oc.pop_int ();
			for (; _sz0 > 0; _sz0--) {
				var _e1 = new JuntuanzhanFenzu();
				oc.pop(_e1);
				this.fenzus.Add(_e1);
			}
			return oc;
		}

		public delegate void Handler(SGetJuntuanzhanFenzu msg);
	}
}
