/*
 * Decodes formation records, with their nested hero positions and effect parameters, from one byte
 * stream. Formations are then indexed by id, with a list kept in stream order.
 * FormationEffectParams is read inline inside each FormationCfg, so both types advance the same
 * stream and their read orders must stay in step with the buffer layout.
 */
namespace cfg
{
using System.Collections.Generic;



public class FormationCfg
{
	public const string Path = "cfg.FormationCfg.oc";
	public int id;
	public string name;
	public int level;
	public int flag;
	public int nextId;
	public List<HeroPosition> positions = new List<HeroPosition>();
	public string desc;
	public string effectsDesc;
	public List<FormationEffectParams> effects = new List<FormationEffectParams>();
	public int upgradeItemId;
	public int exp;
	public int activateItemExp;
	public int upgradeItemExp;
	public int moneyPerItem;
	public int openLevel;
	public string atlas;
	public string sprite;

	public FormationCfg(Share.Octets oc)
	{
		id = oc.pop_int();
		name = oc.pop_string();
		level = oc.pop_int();
		flag = oc.pop_int();
		// positions comes next: a count followed by that many HeroPosition records, each of which
		// reads one int and four floats.
		nextId = oc.pop_int();
		{int _n = oc.pop_int(); for (int _i = 0; _i < _n; ++_i) { HeroPosition _v_; _v_  = new HeroPosition(oc); positions.Add(_v_); }}
		desc = oc.pop_string();
		// effects follows as a count and that many FormationEffectParams. Each of those reads its
		// own id and then its count-prefixed args.
		effectsDesc = oc.pop_string();
		{int _n = oc.pop_int(); for (int _i = 0; _i < _n; ++_i) { FormationEffectParams _v_; _v_  = new FormationEffectParams(oc); effects.Add(_v_); }}
		upgradeItemId = oc.pop_int();
		exp = oc.pop_int();
		activateItemExp = oc.pop_int();
		upgradeItemExp = oc.pop_int();
		moneyPerItem = oc.pop_int();
		openLevel = oc.pop_int();
		atlas = oc.pop_string();
		sprite = oc.pop_string();
	}

	private static Dictionary<int, FormationCfg> all = null;
	private static List<FormationCfg> allList;
	public static void Load(byte[] bytes)
	{
		Share.Octets oc = new Share.Octets(bytes, bytes.Length);
		all = new Dictionary<int, FormationCfg>() ;
		allList = new List<FormationCfg>();
		while(!oc.is_empty())
		{
			FormationCfg nowData = new FormationCfg(oc);
			all.Add(nowData.id, nowData);
			allList.Add(nowData);
		}
	}

    public static FormationCfg Get(int key)
    {
        FormationCfg nowObj = null;
        all.TryGetValue(key, out nowObj);
        return nowObj;
    }
    public static Dictionary<int, FormationCfg> GetAll()
    {
        return all;
    }

    public static System.Collections.Generic.List<FormationCfg> GetAllList()
    {
        return allList;
    }
}

public class FormationEffectParams
{
	public int id;
	public System.Collections.Generic.List<int> args = new System.Collections.Generic.List<int>();
	public FormationEffectParams(Share.Octets oc)
	{
		// args is read as a count followed by that many ints; a count of zero leaves it empty.
		id = oc.pop_int();
		{int _n = oc.pop_int(); for (int _i = 0; _i < _n; ++_i) { int _v_; _v_  = oc.pop_int(); args.Add(_v_); }}
	}

}

}
