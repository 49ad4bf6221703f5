/*
 * Maps int keys to FunctionStatus values. The wire form is a count, then for each entry its key
 * followed by the nested FunctionStatus, and the decoded message goes to the static handler.
 */
using System.Collections.Generic;
using introduction.msg;
using Share;

namespace introduction.msg
{
public class SFunctionStatus : Net.Message
{
    public static Handler handler;
    public SFunctionStatus()
    { }

	public Dictionary<int, FunctionStatus> funcStatusMap = new Dictionary<int, FunctionStatus>();

    public override void handle()
    {
    	if (handler != null)
    	{
			handler(this);
    	}
    }

    public override int getType()
    {
        return 0x1200007;
    }

    public override Share.Octets marshal(Share.Octets oc)
    {
        oc.push(funcStatusMap.Count);
        foreach (KeyValuePair<int, FunctionStatus> _kv_ in funcStatusMap)
        {
            oc.push(_kv_.Key);
            oc.push(_kv_.Value);
        }
        return oc;
    }

    public override Share.Octets unmarshal(Share.Octets oc)
    {
        // Each pass reads a key, then fills a fresh FunctionStatus from the buffer. Dictionary.Add
        // throws on a repeated key, so a payload listing key 4 twice fails partway, leaving the
        // entries read so far in the map.
        for (int _n_ = 0, _size_ = oc.pop_int(); _n_ < _size_; _n_++)
        {
            int _k_;
            _k_ = oc.pop_int();
            FunctionStatus _v_ = new FunctionStatus();
            oc.pop(_v_);
            funcStatusMap.Add(_k_, _v_);
        }
        return oc;
    }

	public delegate void Handler(SFunctionStatus msg);
}
}
