/*
 * Carries a single int index as its whole payload and forwards the decoded message to the static
 * handler. No range check on index happens here, so any int value is sent as is.
 */
using juntuan.msg;
using Share;

namespace juntuan.msg
{
public class CGetJunTuanList : Net.Message
{
    public static Handler handler;
    public CGetJunTuanList()
    { }

	public int index;

    public override void handle()
    {
    	if (handler != null)
    	{
			handler(this);
    	}
    }

    public override int getType()
    {
        return 0x1900005;
    }

    public override Share.Octets marshal(Share.Octets oc)
    {
        oc.push(index);
        return oc;
    }

    public override Share.Octets unmarshal(Share.Octets oc)
    {
        index = oc.pop_int();
        return oc;
    }

	public delegate void Handler(CGetJunTuanList msg);
}
}
