/*
 * Carries a single long heroId, written and read as one value, and forwards itself to the static
 * handler; with no handler registered, handle does nothing.
 */
using hero.msg;
using Share;

namespace hero.msg
{
public class SLockHero : Net.Message
{
    public static Handler handler;
    public SLockHero()
    { }

	public long heroId;

    public override void handle()
    {
    	if (handler != null)
    	{
			handler(this);
    	}
    }

    public override int getType()
    {
        return 0x30000d;
    }

    public override Share.Octets marshal(Share.Octets oc)
    {
        oc.push(heroId);
        return oc;
    }

    public override Share.Octets unmarshal(Share.Octets oc)
    {
        heroId = oc.pop_long();
        return oc;
    }

	public delegate void Handler(SLockHero msg);
}
}
