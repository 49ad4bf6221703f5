/*
 * Carries a string juntuan, a long roleId and an int gongfang, and passes the decoded message to
 * the static handler. The constants None, Gong and Fang hold 0, 1 and 2, and nothing here checks
 * gongfang against them.
 */
using juntuan.msg;
using Share;

namespace juntuan.msg
{
public class CSetJuntuanzhanGongfang : Net.Message
{
    public static Handler handler;
    public const int None = 0;

    public const int Gong = 1;

    public const int Fang = 2;

    public CSetJuntuanzhanGongfang()
    { }

	public long roleId;
	public int gongfang;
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
        return 0x1900036;
    }

    public override Share.Octets marshal(Share.Octets oc)
    {
        // The wire order is juntuan, roleId, gongfang, which differs from the field declaration
        // order; unmarshal must follow this order, not the declarations.
        oc.push(juntuan);
        oc.push(roleId);
        oc.push(gongfang);
        return oc;
    }

    public override Share.Octets unmarshal(Share.Octets oc)
    {
        juntuan = oc.pop_string();
        roleId = oc.pop_long();
        gongfang = oc.pop_int();
        return oc;
    }

	public delegate void Handler(CSetJuntuanzhanGongfang msg);
}
}
