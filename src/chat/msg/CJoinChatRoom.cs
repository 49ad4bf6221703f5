/*
 * Message carrying channelType and timestamp ints. handle reads the static handler into a local
 * and calls it when it is non-null. getType returns 23068672, the lowest of the consecutive codes
 * used by the chat messages here.
 */
using Share;

namespace chat.msg
{
	public class CJoinChatRoom : Net.Message
	{
		public static CJoinChatRoom.Handler handler;

		public int channelType;

		public int timestamp;

		public CJoinChatRoom()
		{
		}

		public override void handle()
		{
			if (CJoinChatRoom.handler != null)
			{
				CJoinChatRoom.Handler callback = CJoinChatRoom.handler;
				callback(this);
			}
		}

		public override int getType()
		{
			return 23068672;
		}

		public override Octets marshal(Octets oc)
		{
			oc.push(this.channelType);
			oc.push(this.timestamp);
			return oc;
		}

		public override Octets unmarshal(Octets oc)
		{
			this.channelType = oc.pop_int();
			this.timestamp = oc.pop_int();
			return oc;
		}

		public delegate void Handler(CJoinChatRoom msg);
	}
}
