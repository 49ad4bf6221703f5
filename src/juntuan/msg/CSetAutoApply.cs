/*
 * Wraps a single bool autoApply, written and read as the entire payload, and dispatches the
 * decoded message to the static handler. A fresh instance sends false.
 */
using juntuan.msg;
using Share;

namespace juntuan.msg
{
public class CSetAutoApply : Net.Message
{
    public static Handler handler;
    public CSetAutoApply()
    { }

	public bool autoApply;

    public override void handle()
    {
    	if (handler != null)
    	{
			handler(this);
    	}
    }

    public override int getType()
    {
        return 0x190001b;
    }

    public override Share.Octets marshal(Share.Octets oc)
    {
        oc.push(autoApply);
        return oc;
    }

    public override Share.Octets unmarshal(Share.Octets oc)
    {
        autoApply = oc.pop_bool();
        return oc;
    }

	public delegate void Handler(CSetAutoApply msg);
}
}
