/*
 * Carries a list of MailInfo entries, written as a count followed by each entry, and passes the
 * decoded list to the static handler if one is set.
 */
using System;
using System.Net.Sockets;
using System.Collections.Generic;
using Share;
namespace mail.msg
{
	public class SMailInfo : Net.Message
	{
		public delegate void Handler(SMailInfo msg);
		public static Handler handler;

		public List<MailInfo> info = new List<MailInfo>();

		public SMailInfo ()
		{
		}

		public override void handle ()
		{
			if (null != handler) {
				handler (this);
			}
		}

		public override int getType ()
		{
			// 17 * 1048576 + 0 = 17825792.
			return 1024 * 1024 * 17 + 0;
		}

		public override Octets marshal (Octets oc)
		{
			{
				oc.push(info.Count);
				foreach (var _v_ in info) {
					oc.push(_v_);
				}
			}
			return oc;
		}

		public override Octets unmarshal (Octets oc)
		{
			for (int i = 0, n = oc.pop_int(); i < n; ++i) {
				MailInfo _v_;
				// Each entry gets a fresh MailInfo, filled by oc.pop and appended, so wire order
				// is kept; a count of 0 adds nothing.
				_v_ = new MailInfo();
				oc.pop(_v_);
				info.Add(_v_);
			}
			return oc;
		}
	}
}
