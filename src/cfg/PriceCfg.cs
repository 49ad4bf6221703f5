/*
 * Decodes price records from a Share.Octets buffer into static lookups, both by id and in file
 * order. Each record is an id, a type, then a count-prefixed list of integer prices. Load repeats
 * the constructor until the buffer is empty.
 */
namespace cfg
{
public class PriceCfg
{
	public const string Path = "cfg.PriceCfg.oc";
	private static System.Collections.Generic.List<PriceCfg> allList;
	public int id;
    public int type;
	public System.Collections.Generic.List<int> prices = new System.Collections.Generic.List<int>();
	public PriceCfg(Share.Octets oc)
	{
		id = oc.pop_int();
        type = oc.pop_int();
		int l_prices = oc.pop_int();
		// The post-decrement runs the body exactly count times: a count of 3 reads three ints, and
		// a count of zero or less reads none.
		while(0 < l_prices--)
		{
			int ele;
			ele = oc.pop_int();
			prices.Add(ele);
		}
	}

	private static System.Collections.Generic.Dictionary<int, PriceCfg> all = null;

	public static void Load(byte[] bytes)
	{
		Share.Octets oc = new Share.Octets(bytes, bytes.Length);
		all = new System.Collections.Generic.Dictionary<int, PriceCfg>();
		allList = new System.Collections.Generic.List<PriceCfg>();
		while(!oc.is_empty())
		{
            PriceCfg d = new PriceCfg(oc);
			all.Add(d.id, d);
			allList.Add(d);
		}
	}

    public static PriceCfg Get(int key)
	{
        PriceCfg ret = null;
		all.TryGetValue(key, out ret);
		return ret;
	}

    public static System.Collections.Generic.Dictionary<int, PriceCfg> GetAll()
	{
		return all;
	}

    public static System.Collections.Generic.List<PriceCfg> GetAllList()
	{
		return allList;
	}

}
}
