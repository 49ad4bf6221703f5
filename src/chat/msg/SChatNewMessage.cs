/*
 * Message carrying only a channelType int, with no chat content. handle invokes the static handler
 * when one is assigned and otherwise drops the message; getType returns 23068677.
 */
using Share;

namespace chat.msg
{
	public class SChatNewMessage : Net.Message
	{
		public static SChatNewMessage.Handler handler;

		public int channelType;

		public SChatNewMessage()
		{
		}

		public override void handle()
		{
			if (SChatNewMessage.handler != null)
			{
				SChatNewMessage.Handler callback = SChatNewMessage.handler;
				callback(this);
			}
		}

		public override int getType()
		{
			return 23068677;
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

		public delegate void Handler(SChatNewMessage msg);
	}
}
