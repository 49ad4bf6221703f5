/*
 * Decodes a count-prefixed list of Player records and passes the message to the static handler.
 * marshal writes the count and then each player, and unmarshal mirrors that layout.
 */
using System.Collections.Generic;

namespace arena.msg
{
	public class SGetBiWuOpponent : Net.Message 
	{
		public static Handler handler; 
		public delegate void Handler(SGetBiWuOpponent msg);

		public List<Player> players = new List<Player>();

		public SGetBiWuOpponent()
		{
		}

		public override void handle()
		{
			if(handler != null) handler(this);
		}

		public override int getType()
		{
			return 20971533;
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
			// A count of zero or below leaves the list as it was. Entries are appended to what the
			// list already holds, so decode into a fresh instance.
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
