/*
 * Carries a single int id as its entire payload and passes the decoded message to the static
 * handler when one is set. SRewardFunction uses the same layout under a different type number.
 */
using introduction.msg;
using Share;

namespace introduction.msg
{
public class CRewardFunction : Net.Message
{
    public static Handler handler;
    public CRewardFunction()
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
        return 0x1200005;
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

	public delegate void Handler(CRewardFunction msg);
}
}
