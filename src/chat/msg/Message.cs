/*
 * Serializable chat entry made of content and sender strings, followed by timestamp,
 * mainHeroTypeId, level and vipLevel ints, written and read in this order.
 */
using Share;

namespace chat.msg
{
	/// <summary>
	/// Inside chat.msg this name hides Net.Message, which is why the message classes in this
	/// namespace name their base class Net.Message in full.
	/// </summary>
	public class Message : Marshal
	{
		public const int WorldChannel = 1;

		public const int JunTuanChannel = 2;

		public string content = string.Empty;

		public string sender = string.Empty;

		public int timestamp;

		public int mainHeroTypeId;

		public int level;

		public int vipLevel;

		public Octets marshal(Octets oc)
		{
			oc.push(this.content);
			oc.push(this.sender);
			oc.push(this.timestamp);
			oc.push(this.mainHeroTypeId);
			oc.push(this.level);
			oc.push(this.vipLevel);
			return oc;
		}

		public Octets unmarshal(Octets oc)
		{
			this.content = oc.pop_string();
			this.sender = oc.pop_string();
			this.timestamp = oc.pop_int();
			this.mainHeroTypeId = oc.pop_int();
			this.level = oc.pop_int();
			this.vipLevel = oc.pop_int();
			return oc;
		}
	}
}
