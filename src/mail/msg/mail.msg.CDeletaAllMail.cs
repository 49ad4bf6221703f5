/*
 * Carries a set of int ids, written as a count followed by each id, and passes the decoded message
 * to the static handler if one is set.
 */
using System;
using System.Net.Sockets;
using System.Collections.Generic;
using Share;
namespace mail.msg
{
	public class CDeletaAllMail : Net.Message
	{
		public delegate void Handler(CDeletaAllMail msg);
		public static Handler handler;

		public HashSet<int> ids = new HashSet<int>();

		public CDeletaAllMail ()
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
			// 17 * 1048576 + 9 = 17825801; the messages in this namespace use the 17 * 1048576
			// base.
			return 1024 * 1024 * 17 + 9;
		}

		public override Octets marshal (Octets oc)
		{
			{
				oc.push(ids.Count);
				foreach (var _v_ in ids) {
					oc.push(_v_);
				}
			}
			return oc;
		}

		public override Octets unmarshal (Octets oc)
		{
			for (int i = 0, n = oc.pop_int(); i < n; ++i) {
				int _v_;
				_v_ = oc.pop_int();
				// HashSet.Add drops a repeated id, so duplicates on the wire leave the set smaller
				// than the count.
				ids.Add(_v_);
			}
			return oc;
		}
	}
}
