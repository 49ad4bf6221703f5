/*
 * Message carrying a count-prefixed list of JunTuanFuliRecord, handed to the static handler.
 */
using System;
using System.Collections.Generic;
using Share;
using Net;
namespace juntuan.msg
{
	/**
	* 领取军团福利的记录
	*/
	public class SGetFuliRecord : Net.Message
	{
			public static Handler handler;

		/** record */
		public List<JunTuanFuliRecord> records;
		public SGetFuliRecord()
		{
			records = new List<JunTuanFuliRecord>();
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
			return 26214436;
		}

		public override Octets marshal(Octets oc)
		{
			oc.push(this.records.Count);
			foreach (var e1 in this.records) {
				oc.push(e1);
			}
			return oc;
		}

		public override Octets unmarshal(Octets oc)
		{
			// Decodes the count, then builds and fills one record per entry, appending to records;
			// with count 3 the list gains three entries in wire order.
			var _sz0 = oc.pop_int ();
			for (; _sz0 > 0; _sz0--) {
				var _e1 = new JunTuanFuliRecord();
				oc.pop(_e1);
				this.records.Add(_e1);
			}
			return oc;
		}

		public delegate void Handler(SGetFuliRecord msg);
	}
}
