/*
 * Carries one int id, written and read as the sole payload value, and passes the decoded message
 * to the static handler when one is registered.
 */
using juntuan.msg;
using Share;

namespace juntuan.msg
{
public class CGetFuli : Net.Message
{
    public static Handler handler;
    public CGetFuli()
    { }

	public int id;

    public override void handle()
    {
    	if (handler != null)
    	{
			handler(this);
    	}
    }

    public override int getType()
    {
        return 0x1900021;
    }

    public override Share.Octets marshal(Share.Octets oc)
    {
        oc.push(id);
        return oc;
    }

    public override Share.Octets unmarshal(Share.Octets oc)
    {
        id = oc.pop_int();
        return oc;
    }

	public delegate void Handler(CGetFuli msg);
}
}
