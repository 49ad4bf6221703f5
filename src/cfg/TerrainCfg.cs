/*
 * Decodes terrain records from a Share.Octets buffer, each an id, two strings and an int sound
 * code, into a static id dictionary and an ordered list. Load must run before Get, GetAll or
 * GetAllList. Reloading swaps in new collections.
 */
namespace cfg
{
public class TerrainCfg
{
	public const string Path = "cfg.TerrainCfg.oc";
	private static System.Collections.Generic.List<TerrainCfg> allList;
	public int id;
	public string resouce;
    public string moveeffect;
    public int MoveSound;
	public TerrainCfg(Share.Octets oc)
	{
		id = oc.pop_int();
		resouce = oc.pop_string();
        moveeffect = oc.pop_string();
        // TerrainMoveSoundType names codes 0 and 1, and nothing here checks the value against
        // them.
        MoveSound = oc.pop_int();
	}

	private static System.Collections.Generic.Dictionary<int, TerrainCfg> all = null;

	public static void Load(byte[] bytes)
	{
		Share.Octets oc = new Share.Octets(bytes, bytes.Length);
		all = new System.Collections.Generic.Dictionary<int, TerrainCfg>();
		allList = new System.Collections.Generic.List<TerrainCfg>();
		while(!oc.is_empty())
		{
            TerrainCfg d = new TerrainCfg(oc);
			all.Add(d.id, d);
			allList.Add(d);
		}
	}

    public static TerrainCfg Get(int key)
	{
        TerrainCfg ret = null;
		all.TryGetValue(key, out ret);
		return ret;
	}

    public static System.Collections.Generic.Dictionary<int, TerrainCfg> GetAll()
	{
		return all;
	}

    public static System.Collections.Generic.List<TerrainCfg> GetAllList()
	{
		return allList;
	}

}
}
