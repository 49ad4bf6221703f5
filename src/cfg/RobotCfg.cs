/*
 * Decodes robot records, each a bare int id, from a Share.Octets buffer into a static id
 * dictionary and an ordered list. Load must run first. Calling Load again swaps in new
 * collections, while references already handed out by GetAll or GetAllList keep the old data.
 */
namespace cfg
{
public class RobotCfg
{
	public const string Path = "cfg.RobotCfg.oc";
	private static System.Collections.Generic.List<RobotCfg> allList;
	public int id;
	public RobotCfg(Share.Octets oc)
	{
		id = oc.pop_int();
	}

	private static System.Collections.Generic.Dictionary<int, RobotCfg> all = null;

	public static void Load(byte[] bytes)
	{
		Share.Octets oc = new Share.Octets(bytes, bytes.Length);
		all = new System.Collections.Generic.Dictionary<int, RobotCfg>();
		allList = new System.Collections.Generic.List<RobotCfg>();
		while(!oc.is_empty())
		{
            RobotCfg d = new RobotCfg(oc);
			all.Add(d.id, d);
			allList.Add(d);
		}
	}

    public static RobotCfg Get(int key)
	{
        RobotCfg ret = null;
		all.TryGetValue(key, out ret);
		return ret;
	}

    public static System.Collections.Generic.Dictionary<int, RobotCfg> GetAll()
	{
		return all;
	}

    public static System.Collections.Generic.List<RobotCfg> GetAllList()
	{
		return allList;
	}

}
}
