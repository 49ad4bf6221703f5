/*
 * Carries a list of JunTuanMember entries, written as a count followed by each member, and hands
 * the decoded list to the static handler if one is set.
 */
using System;
using System.Net.Sockets;
using System.Collections.Generic;
using Share;
namespace juntuan.msg
{
	public class SReviewApplyInfo : Net.Message
	{
		public delegate void Handler(SReviewApplyInfo msg);
		public static Handler handler;

		public List<JunTuanMember> members = new List<JunTuanMember>();

		public SReviewApplyInfo ()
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
			return 1024 * 1024 * 25 + 26;
		}

		public override Octets marshal (Octets oc)
		{
			{
				oc.push(members.Count);
				foreach (var _v_ in members) {
					oc.push(_v_);
				}
			}
			return oc;
		}

		public override Octets unmarshal (Octets oc)
		{
			// A new JunTuanMember is created per entry, filled by oc.pop and appended, so list
			// order matches wire order; a count of 0 leaves the list unchanged.
			for (int i = 0, n = oc.pop_int(); i < n; ++i) {
				JunTuanMember _v_;
				_v_ = new JunTuanMember();
				oc.pop(_v_);
				members.Add(_v_);
			}
			return oc;
		}
	}
}
