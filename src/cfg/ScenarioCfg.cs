/*
 * Decodes scenario records from a Share.Octets buffer and keeps them in static lookups, both by id
 * and in file order. Each record reads id, flag and condition, then a count-prefixed int list,
 * then a count-prefixed list of ScenarioDialog. The ScenarioDialog constructor keeps reading from
 * the same buffer.
 */
namespace cfg
{
public class ScenarioCfg
{
	public const string Path = "cfg.ScenarioCfg.oc";
	private static System.Collections.Generic.List<ScenarioCfg> allList;
	public int id;
    public int flag;
	public int condition;
	public System.Collections.Generic.List<int> param = new System.Collections.Generic.List<int>();
	public System.Collections.Generic.List<ScenarioDialog> dialogs = new System.Collections.Generic.List<ScenarioDialog>();
	public ScenarioCfg(Share.Octets oc)
	{
		id = oc.pop_int();
        flag = oc.pop_int();
		condition = oc.pop_int();
		int l_param = oc.pop_int();
		while(0 < l_param--)
		{
			int ele;
			ele = oc.pop_int();
			param.Add(ele);
		}
		int l_dialogs = oc.pop_int();
		while(0 < l_dialogs--)
		{
			ScenarioDialog ele;
			// ScenarioDialog consumes its own fields from oc, so the dialog entries must keep the
			// same place and order here as in the data.
			ele = new ScenarioDialog(oc);
			dialogs.Add(ele);
		}
	}

	private static System.Collections.Generic.Dictionary<int, ScenarioCfg> all = null;

	public static void Load(byte[] bytes)
	{
		Share.Octets oc = new Share.Octets(bytes, bytes.Length);
		all = new System.Collections.Generic.Dictionary<int, ScenarioCfg>();
		allList = new System.Collections.Generic.List<ScenarioCfg>();
		while(!oc.is_empty())
		{
            ScenarioCfg d = new ScenarioCfg(oc);
			all.Add(d.id, d);
			allList.Add(d);
		}
	}

    public static ScenarioCfg Get(int key)
	{
        ScenarioCfg ret = null;
		// Returns null for an unknown id, since TryGetValue sets ret to the default on a miss.
		all.TryGetValue(key, out ret);
		return ret;
	}

    public static System.Collections.Generic.Dictionary<int, ScenarioCfg> GetAll()
	{
		return all;
	}

    public static System.Collections.Generic.List<ScenarioCfg> GetAllList()
	{
		return allList;
	}

}
}
