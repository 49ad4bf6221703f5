/*
 * Decodes hero search records from a Share.Octets buffer into static lookups, both by id and in
 * file order. The constructor reads nine fixed fields in wire order, two of them strings. Adding
 * or reordering a field shifts every later read.
 */
namespace cfg
{
public class SearchHeroCfg
{
	public const string Path = "cfg.SearchHeroCfg.oc";
	private static System.Collections.Generic.List<SearchHeroCfg> allList;
	public int id;
	public string name;
	public int searchType;
	public int consumeType;
	public int consumeNum;
	public int itemId;
	public string desc;
	public int freeTime;
	public bool tenAtATime;
	public SearchHeroCfg(Share.Octets oc)
	{
		id = oc.pop_int();
		name = oc.pop_string();
		searchType = oc.pop_int();
		consumeType = oc.pop_int();
		consumeNum = oc.pop_int();
		itemId = oc.pop_int();
		desc = oc.pop_string();
		freeTime = oc.pop_int();
		tenAtATime = oc.pop_boolean();
	}

	private static System.Collections.Generic.Dictionary<int, SearchHeroCfg> all = null;

	public static void Load(byte[] bytes)
	{
		Share.Octets oc = new Share.Octets(bytes, bytes.Length);
		all = new System.Collections.Generic.Dictionary<int, SearchHeroCfg>();
		allList = new System.Collections.Generic.List<SearchHeroCfg>();
		while(!oc.is_empty())
		{
            SearchHeroCfg d = new SearchHeroCfg(oc);
			// A repeated id makes Dictionary.Add throw and ends the load. At that point allList
			// holds every earlier record but not this one.
			all.Add(d.id, d);
			allList.Add(d);
		}
	}

    public static SearchHeroCfg Get(int key)
	{
        SearchHeroCfg ret = null;
		all.TryGetValue(key, out ret);
		return ret;
	}

    public static System.Collections.Generic.Dictionary<int, SearchHeroCfg> GetAll()
	{
		return all;
	}

    public static System.Collections.Generic.List<SearchHeroCfg> GetAllList()
	{
		return allList;
	}

}
}
