/*
 * Has no payload fields: marshal and unmarshal return the buffer as passed, so the getType number
 * alone identifies the message. handle forwards it to the static handler.
 */
using juntuan.msg;
using Share;

namespace juntuan.msg
{
public class CGetSelfJuntuanzhanInfo : Net.Message
{
    public static Handler handler;
    public CGetSelfJuntuanzhanInfo()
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
        return 0x190004a;
    }

    public override Share.Octets marshal(Share.Octets oc)
    {
        return oc;
    }

    public override Share.Octets unmarshal(Share.Octets oc)
    {
        return oc;
    }

	public delegate void Handler(CGetSelfJuntuanzhanInfo msg);
}
}
