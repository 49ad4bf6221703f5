/*
 * Network message carrying a set of ints named equips, encoded as the count followed by each
 * value. handle forwards to the static handler when one is assigned.
 */
using Net;

namespace equipment.msg
{
	public class SReviewEquip : Message
	{
		public delegate void Handler(SReviewEquip msg);
		public static SReviewEquip.Handler handler;
		public System.Collections.Generic.HashSet<int> equips = new System.Collections.Generic.HashSet<int>();
	
		public SReviewEquip()
		{
		}
	
		public override void handle()
		{
			if (handler != null) {
				handler(this);
			}
		}
	
		public override int getType()
		{
			return 19922955;
		}
	
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(equips.Count);
			foreach (System.Int32 v in equips)
			{
				oc.push(v);
			}
			return oc;
		}
	
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			// A count of zero or below adds nothing; values join the existing set, so a repeated
			// value is stored once.
			for (int n = oc.pop_int(); n-- > 0;)
			{
				equips.Add((System.Int32)oc.pop_int());
			}
			return oc;
		}
	}
}
