/*
 * Carries a single int id as its whole payload and dispatches to the static handler. It matches
 * COpenFunction's layout but reports its own getType number.
 */
using introduction.msg;
using Share;

namespace introduction.msg
{
public class SOpenFunction : Net.Message
{
    public static Handler handler;
    public SOpenFunction()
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
        return 0x1200004;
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

	public delegate void Handler(SOpenFunction msg);
}
}
