/*
 * Carries a long memberId followed by a bool levelup, in that wire order, and forwards the decoded
 * message to the static handler when one is set.
 */
using juntuan.msg;
using Share;

namespace juntuan.msg
{
public class CChangeMemberJob : Net.Message
{
    public static Handler handler;
    public CChangeMemberJob()
    { }

	public long memberId;
	public bool levelup;

    public override void handle()
    {
    	if (handler != null)
    	{
			handler(this);
    	}
    }

    public override int getType()
    {
        return 0x1900012;
    }

    public override Share.Octets marshal(Share.Octets oc)
    {
        oc.push(memberId);
        oc.push(levelup);
        return oc;
    }

    /// <summary>
    /// Reads the long before the bool; flipping the order on one side only would misread both
    /// fields.
    /// </summary>
    public override Share.Octets unmarshal(Share.Octets oc)
    {
        memberId = oc.pop_long();
        levelup = oc.pop_bool();
        return oc;
    }

	public delegate void Handler(CChangeMemberJob msg);
}
}
