/*
 * Carries a list of Player records, sent as an int count followed by each record. After decoding,
 * handle forwards the message to the static handler, if one is assigned.
 */
using System.Collections.Generic;

namespace arena.msg
{
	public class SGetJJOpponent : Net.Message 
	{
		public static Handler handler; 
		public delegate void Handler(SGetJJOpponent msg);

		public List<Player> players = new List<Player>();

		public SGetJJOpponent()
		{
		}

		public override void handle()
		{
			if(handler != null) handler(this);
		}

		public override int getType()
		{
			return 20971522;
		}

		public override Share.Octets marshal(Share.Octets os)
		{
			os.push(players.Count);
			foreach (var tmp0 in players)
			{
				os.push(tmp0);
			}
			return os;
		}

		public override Share.Octets unmarshal(Share.Octets os)
		{
			// Each Player is created, filled by os.pop, then appended. A non-positive count reads
			// nothing, and existing entries are kept.
			for (var n1 = os.pop_int(); n1 > 0; n1--)
			{
				var tmp1 = new Player();
				os.pop(tmp1);
				players.Add(tmp1);
			}
			return os;
		}
	}
}
