/*
 * Message carrying a count-prefixed list of JunTuanJianSheRecord, handed to the static handler.
 */
using System;
using System.Collections.Generic;
using Share;
using Net;
namespace juntuan.msg
{
	/**
	* 获取军团建设的捐献记录
	*/
	public class SGetJianSheRecord : Net.Message
	{
			public static Handler handler;

		/** record */
		public List<JunTuanJianSheRecord> records;
		public SGetJianSheRecord()
		{
			records = new List<JunTuanJianSheRecord>();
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
			return 26214445;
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
			// Reads the count, then decodes each record into a new object and appends it; a count
			// of zero or less leaves records as created by the constructor.
			var _sz0 = oc.pop_int ();
			for (; _sz0 > 0; _sz0--) {
				var _e1 = new JunTuanJianSheRecord();
				oc.pop(_e1);
				this.records.Add(_e1);
			}
			return oc;
		}

		public delegate void Handler(SGetJianSheRecord msg);
	}
}
