/*
 * Message carrying a channelType int and a message string, pushed and popped in that order.
 * message starts as string.Empty, so text that is never set goes out as an empty string. handle
 * calls the static handler if it is set; getType returns 23068675.
 */
using Share;

namespace chat.msg
{
	public class CSendChat : Net.Message
	{
		public static CSendChat.Handler handler;

		public int channelType;

		public string message = string.Empty;

		public CSendChat()
		{
		}

		public override void handle()
		{
			if (CSendChat.handler != null)
			{
				CSendChat.Handler callback = CSendChat.handler;
				callback(this);
			}
		}

		public override int getType()
		{
			return 23068675;
		}

		public override Octets marshal(Octets oc)
		{
			oc.push(this.channelType);
			oc.push(this.message);
			return oc;
		}

		public override Octets unmarshal(Octets oc)
		{
			this.channelType = oc.pop_int();
			this.message = oc.pop_string();
			return oc;
		}

		public delegate void Handler(CSendChat msg);
	}
}
