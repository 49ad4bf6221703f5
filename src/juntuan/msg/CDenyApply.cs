/*
 * Encodes and decodes a single long memberId and hands the result to the static handler. It shares
 * its layout with CConfirmApply, so only the getType number separates them.
 */
using juntuan.msg;
using Share;

namespace juntuan.msg
{
public class CDenyApply : Net.Message
{
    public static Handler handler;
    public CDenyApply()
    { }

	public long memberId;

    public override void handle()
    {
    	if (handler != null)
    	{
			handler(this);
    	}
    }

    public override int getType()
    {
        return 0x190001d;
    }

    public override Share.Octets marshal(Share.Octets oc)
    {
        oc.push(memberId);
        return oc;
    }

    public override Share.Octets unmarshal(Share.Octets oc)
    {
        memberId = oc.pop_long();
        return oc;
    }

	public delegate void Handler(CDenyApply msg);
}
}
