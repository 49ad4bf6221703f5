/*
 * Decodes XiuLian activity records from a Share.Octets buffer, each an id, a description, a num
 * and a dropId. Every call to Load rebuilds both static collections from scratch, reading records
 * until is_empty reports the end. Lookups then go through Get, GetAll and GetAllList.
 */
namespace cfg
{
public class XiuLianActivityCfg
{
	public const string Path = "cfg.XiuLianActivityCfg.oc";
	private static System.Collections.Generic.List<XiuLianActivityCfg> allList;
	public int id;
    public string desc;
	public int num;
	public int dropId;
	public XiuLianActivityCfg(Share.Octets oc)
	{
		id = oc.pop_int();
        desc = oc.pop_string();
		num = oc.pop_int();
		dropId = oc.pop_int();
	}

	private static System.Collections.Generic.Dictionary<int, XiuLianActivityCfg> all = null;

	public static void Load(byte[] bytes)
	{
		Share.Octets oc = new Share.Octets(bytes, bytes.Length);
		all = new System.Collections.Generic.Dictionary<int, XiuLianActivityCfg>();
		allList = new System.Collections.Generic.List<XiuLianActivityCfg>();
		while(!oc.is_empty())
		{
            XiuLianActivityCfg d = new XiuLianActivityCfg(oc);
			// A repeated id throws here, before the record reaches allList.
			all.Add(d.id, d);
			allList.Add(d);
		}
	}

    public static XiuLianActivityCfg Get(int key)
	{
        XiuLianActivityCfg ret = null;
		all.TryGetValue(key, out ret);
		return ret;
	}

    public static System.Collections.Generic.Dictionary<int, XiuLianActivityCfg> GetAll()
	{
		return all;
	}

    public static System.Collections.Generic.List<XiuLianActivityCfg> GetAllList()
	{
		return allList;
	}

}
}
