/*
 * Server message carrying one int score. unmarshal reads it back in the same single-field order
 * that marshal writes it, and handle passes the decoded message to the static handler.
 */
namespace arena.msg
{
	public class SGainBiWuScore : Net.Message 
	{
		public static Handler handler; 
		public delegate void Handler(SGainBiWuScore msg);

		public int score;

		public SGainBiWuScore()
		{
		}

		public override void handle()
		{
			if(handler != null) handler(this);
		}

		public override int getType()
		{
			return 20971544;
		}

		public override Share.Octets marshal(Share.Octets os)
		{
			os.push(score);
			return os;
		}

		public override Share.Octets unmarshal(Share.Octets os)
		{
			score = os.pop_int();
			return os;
		}
	}
}
