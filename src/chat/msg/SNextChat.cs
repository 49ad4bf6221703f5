/*
 * Message carrying one time int. handle forwards to the static handler when it is set and
 * otherwise does nothing. getType returns 23068678, the highest of the chat codes here.
 */
using Share;

namespace chat.msg
{
	public class SNextChat : Net.Message
	{
		public static SNextChat.Handler handler;

		public int time;

		public SNextChat()
		{
		}

		public override void handle()
		{
			if (SNextChat.handler != null)
			{
				SNextChat.Handler callback = SNextChat.handler;
				callback(this);
			}
		}

		public override int getType()
		{
			return 23068678;
		}

		public override Octets marshal(Octets oc)
		{
			oc.push(this.time);
			return oc;
		}

		public override Octets unmarshal(Octets oc)
		{
			this.time = oc.pop_int();
			return oc;
		}

		public delegate void Handler(SNextChat msg);
	}
}
