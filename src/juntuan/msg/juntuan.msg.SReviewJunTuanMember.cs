/*
 * Carries a level int followed by a list of JunTuanMember entries. The layout matches
 * SReviewApplyInfo except for the leading level, and the decoded message goes to the static
 * handler if one is set.
 */
using System;
using System.Net.Sockets;
using System.Collections.Generic;
using Share;
namespace juntuan.msg
{
	public class SReviewJunTuanMember : Net.Message
	{
		public delegate void Handler(SReviewJunTuanMember msg);
		public static Handler handler;

		public int level;
		public List<JunTuanMember> members = new List<JunTuanMember>();

		public SReviewJunTuanMember ()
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
			return 1024 * 1024 * 25 + 12;
		}

		public override Octets marshal (Octets oc)
		{
			oc.push(level);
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
			level = oc.pop_int();
			// level must be popped before the count, matching marshal; each entry is a fresh
			// JunTuanMember appended in wire order.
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
