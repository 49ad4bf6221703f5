/*
 * Decodes id and text pairs from a Share.Octets buffer and keeps them in a static dictionary by id
 * and a list in buffer order. Load must run before any lookup. Get returns null for an id that has
 * no entry.
 */
namespace cfg
{
public class Strings
{
	public const string Path = "cfg.Strings.oc";
	private static System.Collections.Generic.List<Strings> allList;
	public int id;
	public string content;
	public Strings(Share.Octets oc)
	{
		id = oc.pop_int();
		content = oc.pop_string();
	}

	private static System.Collections.Generic.Dictionary<int, Strings> all = null;

	public static void Load(byte[] bytes)
	{
		Share.Octets oc = new Share.Octets(bytes, bytes.Length);
		all = new System.Collections.Generic.Dictionary<int, Strings>();
		allList = new System.Collections.Generic.List<Strings>();
		while(!oc.is_empty())
		{
            Strings d = new Strings(oc);
			// A duplicate id throws here and stops the load.
			all.Add(d.id, d);
			allList.Add(d);
		}
	}

    public static Strings Get(int key)
	{
        Strings ret = null;
		all.TryGetValue(key, out ret);
		return ret;
	}

    public static System.Collections.Generic.Dictionary<int, Strings> GetAll()
	{
		return all;
	}

    public static System.Collections.Generic.List<Strings> GetAllList()
	{
		return allList;
	}

}
}
