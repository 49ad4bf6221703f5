/*
 * Wraps one int heroTypeId for the wire and passes the decoded message to the static handler; with
 * no handler set, handle returns without doing anything.
 */
using hero.msg;
using Share;

namespace hero.msg
{
public class SSynthesisHero : Net.Message
{
    public static Handler handler;
    public SSynthesisHero()
    { }

	public int heroTypeId;

    public override void handle()
    {
    	if (handler != null)
    	{
			handler(this);
    	}
    }

    public override int getType()
    {
        return 0x300009;
    }

    public override Share.Octets marshal(Share.Octets oc)
    {
        oc.push(heroTypeId);
        return oc;
    }

    public override Share.Octets unmarshal(Share.Octets oc)
    {
        heroTypeId = oc.pop_int();
        return oc;
    }

	public delegate void Handler(SSynthesisHero msg);
}
}
