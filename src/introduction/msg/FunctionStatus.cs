/*
 * Two bools, finished then rewarded, serialized in that order as a nested value inside
 * SFunctionStatus's map; it has no handler or type number of its own.
 */
using introduction.msg;
using Share;

namespace introduction.msg
{
public class FunctionStatus : Marshal
{
    public FunctionStatus()
    { }

	public bool finished;
	public bool rewarded;

    public Share.Octets marshal(Share.Octets oc)
    {
        oc.push(finished);
        oc.push(rewarded);
        return oc;
    }

    public Share.Octets unmarshal(Share.Octets oc)
    {
        finished = oc.pop_bool();
        rewarded = oc.pop_bool();
        return oc;
    }

}
}
