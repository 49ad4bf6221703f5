/*
 * Message carrying one channelType int; chat.msg.Message defines WorldChannel as 1 and
 * JunTuanChannel as 2. handle calls the static handler if it is set; getType returns 23068674.
 */
using Share;

namespace chat.msg
{
	public class CLeaveChatRoom : Net.Message
	{
		public static CLeaveChatRoom.Handler handler;

		public int channelType;

		public CLeaveChatRoom()
		{
		}

		public override void handle()
		{
			if (CLeaveChatRoom.handler != null)
			{
				CLeaveChatRoom.Handler callback = CLeaveChatRoom.handler;
				callback(this);
			}
		}

		public override int getType()
		{
			return 23068674;
		}

		public override Octets marshal(Octets oc)
		{
			oc.push(this.channelType);
			return oc;
		}

		public override Octets unmarshal(Octets oc)
		{
			this.channelType = oc.pop_int();
			return oc;
		}

		public delegate void Handler(CLeaveChatRoom msg);
	}
}
