/*
 * Carries an int fenzuId followed by a long showRoleId, kept in that order by both marshal and
 * unmarshal, and forwards the decoded message to the static handler.
 */
using juntuan.msg;
using Share;

namespace juntuan.msg
{
public class CGetJuntuanzhanRoleInfo : Net.Message
{
    public static Handler handler;
    public CGetJuntuanzhanRoleInfo()
    { }

	public int fenzuId;
	public long showRoleId;

    public override void handle()
    {
    	if (handler != null)
    	{
			handler(this);
    	}
    }

    public override int getType()
    {
        return 0x190003a;
    }

    public override Share.Octets marshal(Share.Octets oc)
    {
        oc.push(fenzuId);
        oc.push(showRoleId);
        return oc;
    }

    /// <summary>
    /// Same order as marshal. CJuntuanzhanAttackRole uses this int-then-long layout too.
    /// </summary>
    public override Share.Octets unmarshal(Share.Octets oc)
    {
        fenzuId = oc.pop_int();
        showRoleId = oc.pop_long();
        return oc;
    }

	public delegate void Handler(CGetJuntuanzhanRoleInfo msg);
}
}
