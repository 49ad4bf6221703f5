/*
 * Reads one effect entry from Share.Octets: an id, then an int count and that many args.
 */
namespace cfg
{
public class SkillEffectParams
{
	public int id;
	public System.Collections.Generic.List<int> args = new System.Collections.Generic.List<int>();
	public SkillEffectParams(Share.Octets oc)
	{
		id = oc.pop_int();
		int l_args = oc.pop_int();
		while(0 < l_args--)
		{
			int ele;
			ele = oc.pop_int();
			args.Add(ele);
		}
	}
}
}
