/*
 * Reads per-level records of six ints from a byte buffer and indexes them by level, keeping stream
 * order in a list. Load must run before any getter.
 */
namespace cfg
{

public class EmperorCfg
{
public const string Path = "cfg.EmperorCfg.oc";
public int level;
public int exp;
public int heroesLimit;
public int foodLimit;
public int increaseFood;
public int buyMoneyBase;
public EmperorCfg(Share.Octets oc)
{
// Each pop reads from where the previous one ended, so these six reads must keep the buffer's
// field order. Swapping two of them would silently exchange their values.
level = oc.pop_int();
exp = oc.pop_int();
heroesLimit = oc.pop_int();
foodLimit = oc.pop_int();
increaseFood = oc.pop_int();
buyMoneyBase = oc.pop_int();
}

private static System.Collections.Generic.Dictionary<int, EmperorCfg> all = null;
private static System.Collections.Generic.List<EmperorCfg> allList;
public static void Load(byte[] bytes)
{
	Share.Octets oc = new Share.Octets(bytes, bytes.Length);
	all = new System.Collections.Generic.Dictionary<int, EmperorCfg>() ;
	allList = new System.Collections.Generic.List<EmperorCfg>();
	while(!oc.is_empty())
	{
		EmperorCfg nowData = new EmperorCfg(oc);
		// Records are keyed by level rather than an id, so Get takes a level number. A repeated
		// level makes Dictionary.Add throw.
		all.Add(nowData.level, nowData);
        allList.Add(nowData);
	}
}

public static EmperorCfg Get(int key)
{
    EmperorCfg nowObj = null;
    all.TryGetValue(key, out nowObj);
    return nowObj;
}

public static System.Collections.Generic.Dictionary<int, EmperorCfg> GetAll()
{
    return all;
}

public static System.Collections.Generic.List<EmperorCfg> GetAllList()
{
    return allList;
}
}

}
