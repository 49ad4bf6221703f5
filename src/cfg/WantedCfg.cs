/*
 * Decodes wanted records from a Share.Octets buffer into a static id dictionary and an ordered
 * list. Each record is read in this order: an id, a name, three ints, a float stored in the double
 * field progress, and a tips string.
 */
namespace cfg
{
public class WantedCfg
{
	public const string Path = "cfg.WantedCfg.oc";
	private static System.Collections.Generic.List<WantedCfg> allList;
	public int id;
	public string name;
    public int stageId;
    public int yuanbao;
    public int npcTypeId;
    public double progress;
    public string tips;
	public WantedCfg(Share.Octets oc)
	{
		id = oc.pop_int();
		name = oc.pop_string();
        stageId = oc.pop_int();
        yuanbao = oc.pop_int();
        npcTypeId = oc.pop_int();
        progress = oc.pop_float();
        tips = oc.pop_string();
	}

	private static System.Collections.Generic.Dictionary<int, WantedCfg> all = null;

	public static void Load(byte[] bytes)
	{
		Share.Octets oc = new Share.Octets(bytes, bytes.Length);
		all = new System.Collections.Generic.Dictionary<int, WantedCfg>();
		allList = new System.Collections.Generic.List<WantedCfg>();
		while(!oc.is_empty())
		{
            WantedCfg d = new WantedCfg(oc);
			all.Add(d.id, d);
			allList.Add(d);
		}
	}

    public static WantedCfg Get(int key)
	{
        WantedCfg ret = null;
		// Get returns null for a missing id. Before Load has run, all is null and this call
		// throws.
		all.TryGetValue(key, out ret);
		return ret;
	}

    public static System.Collections.Generic.Dictionary<int, WantedCfg> GetAll()
	{
		return all;
	}

    public static System.Collections.Generic.List<WantedCfg> GetAllList()
	{
		return allList;
	}

}
}
