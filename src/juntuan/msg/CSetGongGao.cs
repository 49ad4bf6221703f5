/*
 * Carries one string text, empty until set, as its whole payload and passes the decoded message to
 * the static handler. No length limit is applied here before the text is pushed.
 */
using juntuan.msg;
using Share;

namespace juntuan.msg
{
public class CSetGongGao : Net.Message
{
    public static Handler handler;
    public CSetGongGao()
    { }

	public string text = string.Empty;

    public override void handle()
    {
    	if (handler != null)
    	{
			handler(this);
    	}
    }

    public override int getType()
    {
        return 0x1900028;
    }

    public override Share.Octets marshal(Share.Octets oc)
    {
        oc.push(text);
        return oc;
    }

    public override Share.Octets unmarshal(Share.Octets oc)
    {
        text = oc.pop_string();
        return oc;
    }

	public delegate void Handler(CSetGongGao msg);
}
}
