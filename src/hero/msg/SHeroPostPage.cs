/*
 * Carries an int heroType and one HeroPost list, encoded as heroType, then the list's count, then
 * each element. The decoded message is passed to the static handler when one is set.
 */
using System.Collections.Generic;
using hero.msg;
using Share;

namespace hero.msg
{
public class SHeroPostPage : Net.Message
{
    public static Handler handler;
    public SHeroPostPage()
    { }

	public int heroType;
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
        return 0x300017;
    }

    public override Share.Octets marshal(Share.Octets oc)
    {
        oc.push(heroType);
        oc.push(posts.Count);
        foreach (HeroPost _v_ in posts)
        {
            oc.push(_v_);
        }

        return oc;
    }

    public override Share.Octets unmarshal(Share.Octets oc)
    {
        heroType = oc.pop_int();
        // The count read here bounds the loop: a count of 2 creates two fresh HeroPost objects and
        // appends both to posts.
        for (int _n_ = 0, _size_ = oc.pop_int(); _n_ < _size_; _n_++)
        {
            HeroPost _v_ = new HeroPost();
            oc.pop(_v_);
            posts.Add(_v_);
        }
        return oc;
    }

	public delegate void Handler(SHeroPostPage msg);
}
}
