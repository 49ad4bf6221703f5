using Share;

namespace Net
{
	/// <summary>
	/// A protocol message: getType() is its number on the wire, marshal and unmarshal its body, and
	/// handle() hands a received message to its registered handler.
	/// </summary>
	public abstract class Message : Marshal
	{
		public abstract void handle();
		public abstract int getType();
		public abstract Octets marshal(Octets oc);
		public abstract Octets unmarshal(Octets oc);
	}
}
