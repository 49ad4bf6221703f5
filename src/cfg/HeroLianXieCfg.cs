/*
 * Decodes records that pair a list of hero type ids with a list of SkillEffectParams, plus a name
 * and two more strings. They are indexed by id, with a list in stream order.
 */
namespace cfg
{

public class HeroLianXieCfg
{
public const string Path = "cfg.HeroLianXieCfg.oc";
public int id;
public string name;
public System.Collections.Generic.List<int> heroTypeIds = new System.Collections.Generic.List<int>();
public System.Collections.Generic.List<SkillEffectParams> effects = new System.Collections.Generic.List<SkillEffectParams>();
public string desc;
public string effect;
public HeroLianXieCfg(Share.Octets oc)
{
id = oc.pop_int();
// Two count-prefixed lists follow: ints for heroTypeIds, then SkillEffectParams records that read
// their own values from the stream. The counts are independent, so the two lists need not line up
// by index.
name = oc.pop_string();
{int _n = oc.pop_int(); for (int _i = 0; _i < _n; ++_i) { int _v_; _v_  = oc.pop_int(); heroTypeIds.Add(_v_); }}
{int _n = oc.pop_int(); for (int _i = 0; _i < _n; ++_i) { SkillEffectParams _v_; _v_  = new SkillEffectParams(oc); effects.Add(_v_); }}
desc = oc.pop_string();
effect = oc.pop_string();
}

private static System.Collections.Generic.Dictionary<int, HeroLianXieCfg> all = null;
private static System.Collections.Generic.List<HeroLianXieCfg> allList;
public static void Load(byte[] bytes)
{
	Share.Octets oc = new Share.Octets(bytes, bytes.Length);
	all = new System.Collections.Generic.Dictionary<int, HeroLianXieCfg>() ;
	allList = new System.Collections.Generic.List<HeroLianXieCfg>();
	while(!oc.is_empty())
	{
		HeroLianXieCfg nowData = new HeroLianXieCfg(oc);
		// A repeated id makes Dictionary.Add throw and stops the load.
		all.Add(nowData.id, nowData);
        allList.Add(nowData);
	}
}

public static HeroLianXieCfg Get(int key)
{
    HeroLianXieCfg nowObj = null;
    all.TryGetValue(key, out nowObj);
    return nowObj;
}

public static System.Collections.Generic.Dictionary<int, HeroLianXieCfg> GetAll()
{
    return all;
}

public static System.Collections.Generic.List<HeroLianXieCfg> GetAllList()
{
    return allList;
}
}

}
