/*
 * Carries a set of int ids as a count followed by each id, the same layout as CGetAllMailReward
 * under a different type number, and forwards the decoded message to the static handler.
 */
using System;
using System.Net.Sockets;
using System.Collections.Generic;
using Share;
namespace mail.msg
{
	public class SGetAllMailReward : Net.Message
	{
		public delegate void Handler(SGetAllMailReward msg);
		public static Handler handler;

		public HashSet<int> ids = new HashSet<int>();

		public SGetAllMailReward ()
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
			// 17 * 1048576 + 8 = 17825800.
			return 1024 * 1024 * 17 + 8;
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
				// HashSet.Add ignores a repeated id, so the set can end up smaller than the count
				// read.
				ids.Add(_v_);
			}
			return oc;
		}
	}
}
