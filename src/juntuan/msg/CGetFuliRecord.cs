/*
 * Has no fields, so marshal and unmarshal return the buffer untouched and only the getType number
 * identifies the message. handle forwards to the static handler when one is set.
 */
using juntuan.msg;
using Share;

namespace juntuan.msg
{
public class CGetFuliRecord : Net.Message
{
    public static Handler handler;
    public CGetFuliRecord()
    { }


    public override void handle()
    {
    	if (handler != null)
    	{
			handler(this);
    	}
    }

    public override int getType()
    {
        return 0x1900023;
    }

    public override Share.Octets marshal(Share.Octets oc)
    {
        return oc;
    }

    public override Share.Octets unmarshal(Share.Octets oc)
    {
        return oc;
    }

	public delegate void Handler(CGetFuliRecord msg);
}
}
