/*
 * Holds three ints, heroType, id and score, written and read in that fixed order, and dispatches
 * the decoded message to the static handler when one is registered.
 */
using hero.msg;
using Share;

namespace hero.msg
{
public class SScoreHeroPost : Net.Message
{
    public static Handler handler;
    public SScoreHeroPost()
    { }

	public int heroType;
	public int id;
	public int score;

    public override void handle()
    {
    	if (handler != null)
    	{
			handler(this);
    	}
    }

    public override int getType()
    {
        return 0x300019;
    }

    public override Share.Octets marshal(Share.Octets oc)
    {
        oc.push(heroType);
        oc.push(id);
        oc.push(score);
        return oc;
    }

    /// <summary>
    /// Reading must follow marshal's order; swapping id and score on one side only would silently
    /// exchange their values.
    /// </summary>
    public override Share.Octets unmarshal(Share.Octets oc)
    {
        heroType = oc.pop_int();
        id = oc.pop_int();
        score = oc.pop_int();
        return oc;
    }

	public delegate void Handler(SScoreHeroPost msg);
}
}
