/*
 * Decodes skill condition records from a Share.Octets buffer, each an id, a class name string and
 * a count-prefixed int argument list. Load fills a static id dictionary and a list in buffer
 * order. Get, GetAll and GetAllList read those collections and need Load to have run.
 */
namespace cfg
{
public class SkillConditionCfg
{
	public const string Path = "cfg.SkillConditionCfg.oc";
	private static System.Collections.Generic.List<SkillConditionCfg> allList;
	public int id;
	public string clazzName;
	public System.Collections.Generic.List<int> args = new System.Collections.Generic.List<int>();
	public SkillConditionCfg(Share.Octets oc)
	{
		id = oc.pop_int();
		clazzName = oc.pop_string();
		int l_args = oc.pop_int();
		// Reads exactly the announced number of args. For a count of 0, args stays as the empty
		// list set by its field initializer.
		while(0 < l_args--)
		{
			int ele;
			ele = oc.pop_int();
			args.Add(ele);
		}
	}

	private static System.Collections.Generic.Dictionary<int, SkillConditionCfg> all = null;

	public static void Load(byte[] bytes)
	{
		Share.Octets oc = new Share.Octets(bytes, bytes.Length);
		all = new System.Collections.Generic.Dictionary<int, SkillConditionCfg>();
		allList = new System.Collections.Generic.List<SkillConditionCfg>();
		while(!oc.is_empty())
		{
            SkillConditionCfg d = new SkillConditionCfg(oc);
			all.Add(d.id, d);
			allList.Add(d);
		}
	}

    public static SkillConditionCfg Get(int key)
	{
        SkillConditionCfg ret = null;
		all.TryGetValue(key, out ret);
		return ret;
	}

    public static System.Collections.Generic.Dictionary<int, SkillConditionCfg> GetAll()
	{
		return all;
	}

    public static System.Collections.Generic.List<SkillConditionCfg> GetAllList()
	{
		return allList;
	}

}
}
