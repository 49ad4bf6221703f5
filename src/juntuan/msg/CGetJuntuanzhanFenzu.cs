/*
 * Wraps one int phase, written and read as the only field, and dispatches the decoded message to
 * the static handler. The value is sent unchecked, including zero or negative numbers.
 */
using juntuan.msg;
using Share;

namespace juntuan.msg
{
public class CGetJuntuanzhanFenzu : Net.Message
{
    public static Handler handler;
    public CGetJuntuanzhanFenzu()
    { }

	public int phase;

    public override void handle()
    {
    	if (handler != null)
    	{
			handler(this);
    	}
    }

    public override int getType()
    {
        return 0x1900031;
    }

    public override Share.Octets marshal(Share.Octets oc)
    {
        oc.push(phase);
        return oc;
    }

    public override Share.Octets unmarshal(Share.Octets oc)
    {
        phase = oc.pop_int();
        return oc;
    }

	public delegate void Handler(CGetJuntuanzhanFenzu msg);
}
}
