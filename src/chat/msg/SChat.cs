/*
 * Message carrying a channelType int and one chat.msg.Message entry, which is pushed as a nested
 * value and popped into the instance created by the field initializer. handle calls the static
 * handler if it is set; getType returns 23068676.
 */
using Share;

namespace chat.msg
{
	public class SChat : Net.Message
	{
		public static SChat.Handler handler;

		public int channelType;

		public Message message = new Message();

		public SChat()
		{
		}

		public override void handle()
		{
			if (SChat.handler != null)
			{
				SChat.Handler callback = SChat.handler;
				callback(this);
			}
		}

		public override int getType()
		{
			return 23068676;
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
			oc.pop(this.message);
			return oc;
		}

		public delegate void Handler(SChat msg);
	}
}
