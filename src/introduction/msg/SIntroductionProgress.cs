/*
 * Holds an int-to-int progress map, written as the entry count followed by alternating keys and
 * values, and handed to the static handler once decoded.
 */
using System.Collections.Generic;
using introduction.msg;
using Share;

namespace introduction.msg
{
public class SIntroductionProgress : Net.Message
{
    public static Handler handler;
    public SIntroductionProgress()
    { }

	public Dictionary<int, int> progress = new Dictionary<int, int>();

    public override void handle()
    {
    	if (handler != null)
    	{
			handler(this);
    	}
    }

    public override int getType()
    {
        return 0x1200000;
    }

    public override Share.Octets marshal(Share.Octets oc)
    {
        oc.push(progress.Count);
        foreach (KeyValuePair<int, int> _kv_ in progress)
        {
            oc.push(_kv_.Key);
            oc.push(_kv_.Value);
        }
        return oc;
    }

    public override Share.Octets unmarshal(Share.Octets oc)
    {
        // For a count of 2 the reader takes four ints: key, value, key, value. A duplicate key
        // makes Dictionary.Add throw, and so does decoding into an instance that already holds
        // that key.
        for (int _n_ = 0, _size_ = oc.pop_int(); _n_ < _size_; _n_++)
        {
            int _k_;
            _k_ = oc.pop_int();
            int _v_;
            _v_ = oc.pop_int();
            progress.Add(_k_, _v_);
        }
        return oc;
    }

	public delegate void Handler(SIntroductionProgress msg);
}
}
