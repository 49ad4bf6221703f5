/*
 * Decodes VIP tier records from a Share.Octets buffer into a static id dictionary and an ordered
 * list. Each record reads id, two icon strings, money, a count-prefixed int list of rights, then
 * desc. Because desc comes after the list, the list count must be right for desc to be read from
 * the correct place.
 */
namespace cfg
{
public class VipCfg
{
	public const string Path = "cfg.VipCfg.oc";
	private static System.Collections.Generic.List<VipCfg> allList;
	public int id;
	public string iconAtlas;
	public string iconSprite;
    public int money;
	public System.Collections.Generic.List<int> rights = new System.Collections.Generic.List<int>();
	public string desc;
	public VipCfg(Share.Octets oc)
	{
		id = oc.pop_int();
		iconAtlas = oc.pop_string();
		iconSprite = oc.pop_string();
        money = oc.pop_int();
		int l_rights = oc.pop_int();
		// A count of 0 leaves rights empty and moves straight on to desc.
		while(0 < l_rights--)
		{
			int ele;
			ele = oc.pop_int();
			rights.Add(ele);
		}
		desc = oc.pop_string();
	}

	private static System.Collections.Generic.Dictionary<int, VipCfg> all = null;

	public static void Load(byte[] bytes)
	{
		Share.Octets oc = new Share.Octets(bytes, bytes.Length);
		all = new System.Collections.Generic.Dictionary<int, VipCfg>();
		allList = new System.Collections.Generic.List<VipCfg>();
		while(!oc.is_empty())
		{
            VipCfg d = new VipCfg(oc);
			all.Add(d.id, d);
			allList.Add(d);
		}
	}

    public static VipCfg Get(int key)
	{
        VipCfg ret = null;
		all.TryGetValue(key, out ret);
		return ret;
	}

    public static System.Collections.Generic.Dictionary<int, VipCfg> GetAll()
	{
		return all;
	}

    public static System.Collections.Generic.List<VipCfg> GetAllList()
	{
		return allList;
	}

}
}
