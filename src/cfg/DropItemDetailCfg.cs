/*
 * Loads drop-detail records from a byte buffer into a dictionary keyed by id and a list in stream
 * order. Load must run before Get, GetAll or GetAllList; until then Get throws and the other two
 * return null.
 */
namespace cfg
{

public class DropItemDetailCfg
{
public const string Path = "cfg.DropItemDetailCfg.oc";
public int id;
/// <summary>
/// The constructor fills this from a count followed by that many DropInfo records. The initialiser
/// means a count of zero leaves an empty list, never null.
/// </summary>
public System.Collections.Generic.List<DropInfo> subItems = new System.Collections.Generic.List<DropInfo>();
public DropItemDetailCfg(Share.Octets oc)
{
id = oc.pop_int();
{int _n = oc.pop_int(); for (int _i = 0; _i < _n; ++_i) { DropInfo _v_; _v_  = new DropInfo(oc); subItems.Add(_v_); }}
}

private static System.Collections.Generic.Dictionary<int, DropItemDetailCfg> all = null;
private static System.Collections.Generic.List<DropItemDetailCfg> allList;
public static void Load(byte[] bytes)
{
	Share.Octets oc = new Share.Octets(bytes, bytes.Length);
	all = new System.Collections.Generic.Dictionary<int, DropItemDetailCfg>() ;
	allList = new System.Collections.Generic.List<DropItemDetailCfg>();
	while(!oc.is_empty())
	{
		DropItemDetailCfg nowData = new DropItemDetailCfg(oc);
		// Dictionary.Add throws on a repeated id, which stops Load with both collections partly
		// filled.
		all.Add(nowData.id, nowData);
        allList.Add(nowData);
	}
}

public static DropItemDetailCfg Get(int key)
{
    DropItemDetailCfg nowObj = null;
    all.TryGetValue(key, out nowObj);
    return nowObj;
}

public static System.Collections.Generic.Dictionary<int, DropItemDetailCfg> GetAll()
{
    return all;
}

public static System.Collections.Generic.List<DropItemDetailCfg> GetAllList()
{
    return allList;
}
}

}
