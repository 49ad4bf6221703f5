/*
 * Carries one int introductionId and passes the decoded message to the static handler. The layout
 * matches CFinishIntroduction, and a different getType number tells them apart.
 */
using introduction.msg;
using Share;

namespace introduction.msg
{
public class SFinishIntroduction : Net.Message
{
    public static Handler handler;
    public SFinishIntroduction()
    { }

	public int introductionId;

    public override void handle()
    {
    	if (handler != null)
    	{
			handler(this);
    	}
    }

    public override int getType()
    {
        return 0x1200002;
    }

    public override Share.Octets marshal(Share.Octets oc)
    {
        oc.push(introductionId);
        return oc;
    }

    public override Share.Octets unmarshal(Share.Octets oc)
    {
        introductionId = oc.pop_int();
        return oc;
    }

	public delegate void Handler(SFinishIntroduction msg);
}
}
