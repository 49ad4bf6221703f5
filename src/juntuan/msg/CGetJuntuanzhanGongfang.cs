/*
 * Carries one string juntuan, initialised empty rather than null, as its entire payload. The
 * decoded message is passed to the static handler when one is assigned.
 */
using juntuan.msg;
using Share;

namespace juntuan.msg
{
public class CGetJuntuanzhanGongfang : Net.Message
{
    public static Handler handler;
    public CGetJuntuanzhanGongfang()
    { }

	public string juntuan = string.Empty;

    public override void handle()
    {
    	if (handler != null)
    	{
			handler(this);
    	}
    }

    public override int getType()
    {
        return 0x1900034;
    }

    public override Share.Octets marshal(Share.Octets oc)
    {
        oc.push(juntuan);
        return oc;
    }

    public override Share.Octets unmarshal(Share.Octets oc)
    {
        juntuan = oc.pop_string();
        return oc;
    }

	public delegate void Handler(CGetJuntuanzhanGongfang msg);
}
}
