/*
 * Decodes tip records, each an id and a content string, from a Share.Octets buffer into static
 * lookups. GetAll and GetAllList return the stored collections themselves. A caller that changes
 * them changes what every later lookup sees.
 */
namespace cfg
{
public class TipsCfg
{
	public const string Path = "cfg.TipsCfg.oc";
	private static System.Collections.Generic.List<TipsCfg> allList;
	public int id;
	public string content;
	public TipsCfg(Share.Octets oc)
	{
		id = oc.pop_int();
		content = oc.pop_string();
	}

	private static System.Collections.Generic.Dictionary<int, TipsCfg> all = null;

	public static void Load(byte[] bytes)
	{
		Share.Octets oc = new Share.Octets(bytes, bytes.Length);
		all = new System.Collections.Generic.Dictionary<int, TipsCfg>();
		allList = new System.Collections.Generic.List<TipsCfg>();
		while(!oc.is_empty())
		{
            TipsCfg d = new TipsCfg(oc);
			all.Add(d.id, d);
			allList.Add(d);
		}
	}

    public static TipsCfg Get(int key)
	{
        TipsCfg ret = null;
		// A miss leaves ret null.
		all.TryGetValue(key, out ret);
		return ret;
	}

    public static System.Collections.Generic.Dictionary<int, TipsCfg> GetAll()
	{
		return all;
	}

    public static System.Collections.Generic.List<TipsCfg> GetAllList()
	{
		return allList;
	}

}
}
