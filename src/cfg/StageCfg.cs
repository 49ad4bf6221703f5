/*
 * Decodes stage records from a Share.Octets buffer into a static id dictionary and an ordered
 * list. The constructor reads the scalar fields first. It then reads two StageReward blocks, each
 * consuming its own nested lists, and finally two position values and two picture strings, all
 * strictly in field order.
 */
namespace cfg
{
public class StageCfg
{
	public const string Path = "cfg.StageCfg.oc";
	private static System.Collections.Generic.List<StageCfg> allList;
	public int id;
	public string name;
	public string desc;
    public int chapterId;
    public int cost;
    public int suggestZhanli;
	public bool isBoss;
	public int fightCount;
    public int monsterId;
	public string successCondition;
	public StageReward firstReward;
    public StageReward normalReward;
    public double posX;
    public double posY;
    public string picAtlas;
    public string picName;
	public StageCfg(Share.Octets oc)
	{
		id = oc.pop_int();
		name = oc.pop_string();
		desc = oc.pop_string();
        chapterId = oc.pop_int();
        cost = oc.pop_int();
        suggestZhanli = oc.pop_int();
		isBoss = oc.pop_boolean();
		fightCount = oc.pop_int();
        monsterId = oc.pop_int();
		successCondition = oc.pop_string();
		// firstReward is read before normalReward. Both blocks share one layout, so swapping these
		// lines would silently give each field the other block's data.
		firstReward = new StageReward(oc);
        normalReward = new StageReward(oc);
        // pop_float results are stored in double fields, so posX and posY hold whatever precision
        // pop_float returns.
        posX = oc.pop_float();
        posY = oc.pop_float();
        picAtlas = oc.pop_string();
        picName = oc.pop_string();
	}

	private static System.Collections.Generic.Dictionary<int, StageCfg> all = null;

	public static void Load(byte[] bytes)
	{
		Share.Octets oc = new Share.Octets(bytes, bytes.Length);
		all = new System.Collections.Generic.Dictionary<int, StageCfg>();
		allList = new System.Collections.Generic.List<StageCfg>();
		while(!oc.is_empty())
		{
            StageCfg d = new StageCfg(oc);
			all.Add(d.id, d);
			allList.Add(d);
		}
	}

    public static StageCfg Get(int key)
	{
        StageCfg ret = null;
		all.TryGetValue(key, out ret);
		return ret;
	}

    public static System.Collections.Generic.Dictionary<int, StageCfg> GetAll()
	{
		return all;
	}

    public static System.Collections.Generic.List<StageCfg> GetAllList()
	{
		return allList;
	}

}
}
