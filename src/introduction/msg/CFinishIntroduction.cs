/*
 * Carries one int introductionId and routes a decoded instance to the static handler.
 * SFinishIntroduction has the identical field layout, and only the getType number separates the
 * two.
 */
using introduction.msg;
using Share;

namespace introduction.msg
{
public class CFinishIntroduction : Net.Message
{
    public static Handler handler;
    public CFinishIntroduction()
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
        return 0x1200001;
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

	public delegate void Handler(CFinishIntroduction msg);
}
}
