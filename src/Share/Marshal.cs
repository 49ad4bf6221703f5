namespace Share
{
	/// <summary>
	/// A value that writes itself into an Octets buffer and reads itself back in the same order.
	/// </summary>
	public interface Marshal
	{
		Octets marshal(Octets oc);
		Octets unmarshal(Octets oc);
	}
}
