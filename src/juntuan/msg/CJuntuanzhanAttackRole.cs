/*
 * Carries an int fenzuId then a long targetRoleId, the same int-then-long layout as
 * CGetJuntuanzhanRoleInfo. The decoded message goes to the static handler when one is registered.
 */
using juntuan.msg;
using Share;

namespace juntuan.msg
{
public class CJuntuanzhanAttackRole : Net.Message
{
    public static Handler handler;
    public CJuntuanzhanAttackRole()
    { }

	public int fenzuId;
	public long targetRoleId;

    public override void handle()
    {
    	if (handler != null)
    	{
			handler(this);
    	}
    }

    public override int getType()
    {
        return 0x190003c;
    }

    public override Share.Octets marshal(Share.Octets oc)
    {
        oc.push(fenzuId);
        oc.push(targetRoleId);
        return oc;
    }

    /// <summary>
    /// Both methods must keep fenzuId ahead of targetRoleId.
    /// </summary>
    public override Share.Octets unmarshal(Share.Octets oc)
    {
        fenzuId = oc.pop_int();
        targetRoleId = oc.pop_long();
        return oc;
    }

	public delegate void Handler(CJuntuanzhanAttackRole msg);
}
}
