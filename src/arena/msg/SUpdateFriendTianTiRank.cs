/*
 * Sends a map from long ids to int ranks as a count followed by key/value pairs, and hands the
 * decoded message to the static handler.
 */
using System.Collections.Generic;

namespace arena.msg
{
	public class SUpdateFriendTianTiRank : Net.Message 
	{
		public static Handler handler; 
		public delegate void Handler(SUpdateFriendTianTiRank msg);

		public Dictionary<long, int> rankInfo = new Dictionary<long, int>();

		public SUpdateFriendTianTiRank()
		{
		}

		public override void handle()
		{
			if(handler != null) handler(this);
		}

		public override int getType()
		{
			return 20971547;
		}

		public override Share.Octets marshal(Share.Octets os)
		{
			os.push(rankInfo.Count);
			foreach (var tmp0 in rankInfo)
			{
				os.push(tmp0.Key);
				os.push(tmp0.Value);
			}
			return os;
		}

		public override Share.Octets unmarshal(Share.Octets os)
		{
			for (var n1 = os.pop_int(); n1 > 0; n1--)
			{
				// C# evaluates arguments left to right, so the long key is popped before the int
				// value, matching marshal. A repeated key makes Dictionary.Add throw.
				rankInfo.Add(os.pop_long(), os.pop_int());
			}
			return os;
		}
	}
}
