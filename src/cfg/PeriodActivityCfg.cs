/*
 * Decodes period activity records, an id and a type each, from a Share.Octets buffer into static
 * lookups. Load reads records back to back until is_empty is true, indexing each by id and keeping
 * buffer order in allList. Get, GetAll and GetAllList need Load to have run first.
 */
namespace cfg
{
public class PeriodActivityCfg
{
	public const string Path = "cfg.PeriodActivityCfg.oc";
	private static System.Collections.Generic.List<PeriodActivityCfg> allList;
	public int id;
	public int type;
	public PeriodActivityCfg(Share.Octets oc)
	{
		id = oc.pop_int();
		type = oc.pop_int();
	}

	private static System.Collections.Generic.Dictionary<int, PeriodActivityCfg> all = null;

	public static void Load(byte[] bytes)
	{
		Share.Octets oc = new Share.Octets(bytes, bytes.Length);
		all = new System.Collections.Generic.Dictionary<int, PeriodActivityCfg>();
		allList = new System.Collections.Generic.List<PeriodActivityCfg>();
		while(!oc.is_empty())
		{
            PeriodActivityCfg d = new PeriodActivityCfg(oc);
			all.Add(d.id, d);
			allList.Add(d);
		}
	}

    public static PeriodActivityCfg Get(int key)
	{
        PeriodActivityCfg ret = null;
		// On a miss TryGetValue sets ret to null, so Get returns null.
		all.TryGetValue(key, out ret);
		return ret;
	}

    public static System.Collections.Generic.Dictionary<int, PeriodActivityCfg> GetAll()
	{
		return all;
	}

    public static System.Collections.Generic.List<PeriodActivityCfg> GetAllList()
	{
		return allList;
	}

}
}
