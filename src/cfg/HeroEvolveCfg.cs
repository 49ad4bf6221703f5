/*
 * Reads records made of an id plus a count-prefixed list of int evolve costs. They are indexed by
 * id, and a list keeps stream order.
 */
namespace cfg
{

public class HeroEvolveCfg
{
public const string Path = "cfg.HeroEvolveCfg.oc";
public int id;
public System.Collections.Generic.List<int> evolveCost = new System.Collections.Generic.List<int>();
public HeroEvolveCfg(Share.Octets oc)
{
// The count read after id sets how many ints follow; zero leaves evolveCost empty.
id = oc.pop_int();
{int _n = oc.pop_int(); for (int _i = 0; _i < _n; ++_i) { int _v_; _v_  = oc.pop_int(); evolveCost.Add(_v_); }}
}

private static System.Collections.Generic.Dictionary<int, HeroEvolveCfg> all = null;
private static System.Collections.Generic.List<HeroEvolveCfg> allList;
public static void Load(byte[] bytes)
{
	Share.Octets oc = new Share.Octets(bytes, bytes.Length);
	all = new System.Collections.Generic.Dictionary<int, HeroEvolveCfg>() ;
	allList = new System.Collections.Generic.List<HeroEvolveCfg>();
	while(!oc.is_empty())
	{
		HeroEvolveCfg nowData = new HeroEvolveCfg(oc);
		all.Add(nowData.id, nowData);
        allList.Add(nowData);
	}
}

/// <summary>
/// Returns null for an unknown id. It throws if Load has not run, since the dictionary is still
/// null.
/// </summary>
public static HeroEvolveCfg Get(int key)
{
    HeroEvolveCfg nowObj = null;
    all.TryGetValue(key, out nowObj);
    return nowObj;
}

public static System.Collections.Generic.Dictionary<int, HeroEvolveCfg> GetAll()
{
    return all;
}

public static System.Collections.Generic.List<HeroEvolveCfg> GetAllList()
{
    return allList;
}
}

}
