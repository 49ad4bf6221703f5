/*
 * Carries a set of int hero ids, encoded as a count followed by each id, and passes the decoded
 * message to the static handler.
 */
using System.Collections.Generic;
using hero.msg;
using Share;

namespace hero.msg
{
public class SReviewHero : Net.Message
{
    public static Handler handler;
    public SReviewHero()
    { }

	public HashSet<int> heroes = new HashSet<int>();

    public override void handle()
    {
    	if (handler != null)
    	{
			handler(this);
    	}
    }

    public override int getType()
    {
        return 0x300007;
    }

    public override Share.Octets marshal(Share.Octets oc)
    {
        oc.push(heroes.Count);
        foreach (int _v_ in heroes)
        {
            oc.push(_v_);
        }

        return oc;
    }

    public override Share.Octets unmarshal(Share.Octets oc)
    {
        // HashSet.Add ignores repeats, so a count of 3 with ids 5, 5, 7 leaves two entries, and
        // the next marshal writes a count of 2. Set iteration order is not fixed, so marshal may
        // emit the ids in any order.
        for (int _n_ = 0, _size_ = oc.pop_int(); _n_ < _size_; _n_++)
        {
            int _v_;
            _v_ = oc.pop_int();
            heroes.Add(_v_);
        }
        return oc;
    }

	public delegate void Handler(SReviewHero msg);
}
}
