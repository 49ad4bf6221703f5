/*
 * Carries a ranked list of Player records, written as an int count followed by each player.
 * unmarshal reads the same layout and handle forwards the message to the static handler.
 */
using System.Collections.Generic;

namespace arena.msg
{
	public class SWorldJJCRank : Net.Message 
	{
		public static Handler handler; 
		public delegate void Handler(SWorldJJCRank msg);

		public List<Player> players = new List<Player>();

		public SWorldJJCRank()
		{
		}

		public override void handle()
		{
			if(handler != null) handler(this);
		}

		public override int getType()
		{
			return 20971524;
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
			// Players are appended in wire order, so list position follows the sender's order. A
			// count of zero or less adds nothing.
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
