/*
 * Carries one hero's values: a long heroId followed by two ints, level and exp. A decoded instance
 * is handed to whatever delegate sits in the static handler field.
 */
using hero.msg;
using Share;

namespace hero.msg
{
public class SHeroExpChanged : Net.Message
{
    public static Handler handler;
    public SHeroExpChanged()
    { }

	public long heroId;
	public int level;
	public int exp;

    public override void handle()
    {
    	if (handler != null)
    	{
			handler(this);
    	}
    }

    public override int getType()
    {
        return 0x300003;
    }

    /// <summary>
    /// Writes heroId, level, exp in that order, and unmarshal reads the same order, so reordering
    /// one side alone misaligns every later field.
    /// </summary>
    public override Share.Octets marshal(Share.Octets oc)
    {
        oc.push(heroId);
        oc.push(level);
        oc.push(exp);
        return oc;
    }

    public override Share.Octets unmarshal(Share.Octets oc)
    {
        heroId = oc.pop_long();
        level = oc.pop_int();
        exp = oc.pop_int();
        return oc;
    }

	public delegate void Handler(SHeroExpChanged msg);
}
}
