/*
 * Carries round, prepare and remainTime, which are an int, a bool and an int, in that order.
 * marshal and unmarshal must keep the same sequence and matching types, and handle forwards the
 * message to the static handler.
 */
using System.Net.Sockets;
using Share;
namespace juntuan.msg
{
	public class SJuntuanzhanRound : Net.Message
	{
		public delegate void Handler(SJuntuanzhanRound msg);
		public static Handler handler;

		public int round;
		public bool prepare;
		public int remainTime;

		public SJuntuanzhanRound ()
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
			return 1024 * 1024 * 25 + 63;
		}

		public override Octets marshal (Octets oc)
		{
			oc.push(round);
			oc.push(prepare);
			oc.push(remainTime);
			return oc;
		}

		public override Octets unmarshal (Octets oc)
		{
			round = oc.pop_int();
			prepare = oc.pop_bool();
			remainTime = oc.pop_int();
			return oc;
		}
	}
}
