/*
 * Carries a single int price through marshal and unmarshal and hands the message to the static
 * handler, one field shared by every instance of this class.
 */
using hero.msg;
using Share;

namespace hero.msg
{
public class SSellHeroes : Net.Message
{
    public static Handler handler;
    public SSellHeroes()
    { }

	public int price;

    public override void handle()
    {
    	if (handler != null)
    	{
			handler(this);
    	}
    }

    public override int getType()
    {
        return 0x300005;
    }

    public override Share.Octets marshal(Share.Octets oc)
    {
        oc.push(price);
        return oc;
    }

    public override Share.Octets unmarshal(Share.Octets oc)
    {
        price = oc.pop_int();
        return oc;
    }

	public delegate void Handler(SSellHeroes msg);
}
}
