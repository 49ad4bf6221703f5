/*
 * Carries an int heroType and two HeroPost lists, each written as a count followed by that many
 * elements. A decoded instance goes to the static handler if one is set.
 */
using System.Collections.Generic;
using hero.msg;
using Share;

namespace hero.msg
{
public class SHeroPost : Net.Message
{
    public static Handler handler;
    public SHeroPost()
    { }

	public int heroType;
	public List<HeroPost> topPosts = new List<HeroPost>();
	public List<HeroPost> posts = new List<HeroPost>();

    public override void handle()
    {
    	if (handler != null)
    	{
			handler(this);
    	}
    }

    public override int getType()
    {
        return 0x300015;
    }

    public override Share.Octets marshal(Share.Octets oc)
    {
        oc.push(heroType);
        oc.push(topPosts.Count);
        foreach (HeroPost _v_ in topPosts)
        {
            oc.push(_v_);
        }

        oc.push(posts.Count);
        foreach (HeroPost _v_ in posts)
        {
            oc.push(_v_);
        }

        return oc;
    }

    /// <summary>
    /// Reads in marshal's order: heroType, then topPosts, then posts. Entries are appended without
    /// clearing, so decoding into an instance that already holds posts keeps the old ones, and a
    /// count of 0 or less adds nothing.
    /// </summary>
    public override Share.Octets unmarshal(Share.Octets oc)
    {
        heroType = oc.pop_int();
        for (int _n_ = 0, _size_ = oc.pop_int(); _n_ < _size_; _n_++)
        {
            HeroPost _v_ = new HeroPost();
            oc.pop(_v_);
            topPosts.Add(_v_);
        }

        for (int _n_ = 0, _size_ = oc.pop_int(); _n_ < _size_; _n_++)
        {
            HeroPost _v_ = new HeroPost();
            oc.pop(_v_);
            posts.Add(_v_);
        }
        return oc;
    }

	public delegate void Handler(SHeroPost msg);
}
}
