/*
 * Message carrying a channelType int and a list of chat.msg.Message entries, written as
 * channelType, the count, then each entry. handle calls the static handler if it is set; getType
 * returns 23068673.
 */
using Share;
using System;
using System.Collections.Generic;

namespace chat.msg
{
	public class SJoinChatRoom : Net.Message
	{
		public static SJoinChatRoom.Handler handler;

		public int channelType;

		public List<Message> messages = new List<Message>();

		public SJoinChatRoom()
		{
		}

		public override void handle()
		{
			if (SJoinChatRoom.handler != null)
			{
				SJoinChatRoom.Handler callback = SJoinChatRoom.handler;
				callback(this);
			}
		}

		public override int getType()
		{
			return 23068673;
		}

		public override Octets marshal(Octets oc)
		{
			oc.push(this.channelType);
			oc.push(this.messages.Count);
			foreach (Message current in this.messages)
			{
				oc.push(current);
			}
			return oc;
		}

		public override Octets unmarshal(Octets oc)
		{
			this.channelType = oc.pop_int();
			int num = oc.pop_int();
			// Each entry is a new Message filled by oc.pop and then appended. A count of 0 or less
			// adds nothing, and entries already in the list are kept.
			for (int i = 0; i < num; i++)
			{
				Message message = new Message();
				oc.pop(message);
				this.messages.Add(message);
			}
			return oc;
		}

		public delegate void Handler(SJoinChatRoom msg);
	}
}
