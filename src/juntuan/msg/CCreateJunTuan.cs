/*
 * Carries one string name, empty until set, pushed as the only field, and routes a decoded
 * instance to the static handler; with no handler, handle returns silently.
 */
using juntuan.msg;
using Share;

namespace juntuan.msg
{
public class CCreateJunTuan : Net.Message
{
    public static Handler handler;
    public CCreateJunTuan()
    { }

	public string name = string.Empty;

    public override void handle()
    {
    	if (handler != null)
    	{
			handler(this);
    	}
    }

    public override int getType()
    {
        return 0x1900001;
    }

    public override Share.Octets marshal(Share.Octets oc)
    {
        oc.push(name);
        return oc;
    }

    public override Share.Octets unmarshal(Share.Octets oc)
    {
        name = oc.pop_string();
        return oc;
    }

	public delegate void Handler(CCreateJunTuan msg);
}
}
