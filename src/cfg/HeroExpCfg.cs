/*
 * Loads per-level hero experience records and indexes them by level, so Get takes a level number.
 * A list keeps the stream order.
 */
namespace cfg
{

public class HeroExpCfg
{
public const string Path = "cfg.HeroExpCfg.oc";
public int level;
public System.Collections.Generic.List<int> exp = new System.Collections.Generic.List<int>();
public System.Collections.Generic.List<int> provideExp = new System.Collections.Generic.List<int>();
public int levelUpMoneyCost;
public HeroExpCfg(Share.Octets oc)
{
// exp and provideExp follow as two separate count-prefixed int lists, then levelUpMoneyCost. The
// two counts need not match, so an index that is valid in one list need not be valid in the other.
level = oc.pop_int();
{int _n = oc.pop_int(); for (int _i = 0; _i < _n; ++_i) { int _v_; _v_  = oc.pop_int(); exp.Add(_v_); }}
{int _n = oc.pop_int(); for (int _i = 0; _i < _n; ++_i) { int _v_; _v_  = oc.pop_int(); provideExp.Add(_v_); }}
levelUpMoneyCost = oc.pop_int();
}

private static System.Collections.Generic.Dictionary<int, HeroExpCfg> all = null;
private static System.Collections.Generic.List<HeroExpCfg> allList;
public static void Load(byte[] bytes)
{
	Share.Octets oc = new Share.Octets(bytes, bytes.Length);
	all = new System.Collections.Generic.Dictionary<int, HeroExpCfg>() ;
	allList = new System.Collections.Generic.List<HeroExpCfg>();
	while(!oc.is_empty())
	{
		HeroExpCfg nowData = new HeroExpCfg(oc);
		// A repeated level makes Dictionary.Add throw and ends Load with partial data.
		all.Add(nowData.level, nowData);
        allList.Add(nowData);
	}
}

public static HeroExpCfg Get(int key)
{
    HeroExpCfg nowObj = null;
    all.TryGetValue(key, out nowObj);
    return nowObj;
}

public static System.Collections.Generic.Dictionary<int, HeroExpCfg> GetAll()
{
    return all;
}

public static System.Collections.Generic.List<HeroExpCfg> GetAllList()
{
    return allList;
}
}

}
