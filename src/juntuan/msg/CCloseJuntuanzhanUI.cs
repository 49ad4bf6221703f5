/*
 * Carries a single int fenzuId as its payload and passes the decoded message to the static
 * handler. Several other messages here send the same lone fenzuId under different type numbers.
 */
using juntuan.msg;
using Share;

namespace juntuan.msg
{
public class CCloseJuntuanzhanUI : Net.Message
{
    public static Handler handler;
    public CCloseJuntuanzhanUI()
    { }

	public int fenzuId;

    public override void handle()
    {
    	if (handler != null)
    	{
			handler(this);
    	}
    }

    public override int getType()
    {
        return 0x1900041;
    }

    public override Share.Octets marshal(Share.Octets oc)
    {
        oc.push(fenzuId);
        return oc;
    }

    public override Share.Octets unmarshal(Share.Octets oc)
    {
        fenzuId = oc.pop_int();
        return oc;
    }

	public delegate void Handler(CCloseJuntuanzhanUI msg);
}
}
