/*
 * Carries an int fenzuId followed by a nested Formation object, and passes the decoded message to
 * the static handler.
 */
using juntuan.msg;
using Share;
using formation.msg;

namespace juntuan.msg
{
public class CJtzSetFormation : Net.Message
{
    public static Handler handler;
    public CJtzSetFormation()
    { }

	public int fenzuId;
	public formation.msg.Formation formation = new formation.msg.Formation();

    public override void handle()
    {
    	if (handler != null)
    	{
			handler(this);
    	}
    }

    public override int getType()
    {
        return 0x1900049;
    }

    public override Share.Octets marshal(Share.Octets oc)
    {
        oc.push(fenzuId);
        oc.push(formation);
        return oc;
    }

    public override Share.Octets unmarshal(Share.Octets oc)
    {
        fenzuId = oc.pop_int();
        // Fills the Formation created by the field initialiser in place rather than replacing it,
        // so that existing object is the one that receives the decoded data.
        oc.pop(formation);
        return oc;
    }

	public delegate void Handler(CJtzSetFormation msg);
}
}
