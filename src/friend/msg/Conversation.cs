using Share;

namespace friend.msg
{
	/// <summary>
	/// Marshal record holding a count-prefixed list of Message objects. unmarshal creates a new
	/// Message for each entry, fills it from the buffer, and appends it after anything already in
	/// content.
	/// </summary>
	public class Conversation : Marshal
	{
		public System.Collections.Generic.List<Message> content = new System.Collections.Generic.List<Message>();
	
		public Conversation()
		{
		}
	
		public Octets marshal(Octets oc)
		{
			oc.push(content.Count);
			foreach (Message v in content)
			{
				oc.push(v);
			}
			return oc;
		}
	
		public Octets unmarshal(Octets oc)
		{
			for (int n = oc.pop_int(); n-- > 0;)
			{
				Message tmp = new Message();
				oc.pop(tmp);
				content.Add(tmp);
			}
			return oc;
		}
	}
}
