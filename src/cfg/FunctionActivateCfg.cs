/*
 * Loads function-activation records from a byte buffer into an id-keyed dictionary and a list in
 * stream order. Load must run before any getter.
 */
namespace cfg
{

public class FunctionActivateCfg
{
public const string Path = "cfg.FunctionActivateCfg.oc";
public int id;
public int type;
public int level;
public int dropId;
public string atlas;
public string sprite;
public string caption;
public string content;
public string hint;
public System.Collections.Generic.List<int> dialogs = new System.Collections.Generic.List<int>();
public FunctionActivateCfg(Share.Octets oc)
{
id = oc.pop_int();
type = oc.pop_int();
level = oc.pop_int();
dropId = oc.pop_int();
atlas = oc.pop_string();
sprite = oc.pop_string();
caption = oc.pop_string();
content = oc.pop_string();
// After the five strings, each record ends with dialogs: a count followed by that many ints. A
// zero count leaves the list empty.
hint = oc.pop_string();
{int _n = oc.pop_int(); for (int _i = 0; _i < _n; ++_i) { int _v_; _v_  = oc.pop_int(); dialogs.Add(_v_); }}
}

private static System.Collections.Generic.Dictionary<int, FunctionActivateCfg> all = null;
private static System.Collections.Generic.List<FunctionActivateCfg> allList;
public static void Load(byte[] bytes)
{
	Share.Octets oc = new Share.Octets(bytes, bytes.Length);
	all = new System.Collections.Generic.Dictionary<int, FunctionActivateCfg>() ;
	allList = new System.Collections.Generic.List<FunctionActivateCfg>();
	while(!oc.is_empty())
	{
		FunctionActivateCfg nowData = new FunctionActivateCfg(oc);
		// A repeated id makes Dictionary.Add throw, which ends the load with the collections
		// partly filled.
		all.Add(nowData.id, nowData);
        allList.Add(nowData);
	}
}

public static FunctionActivateCfg Get(int key)
{
    FunctionActivateCfg nowObj = null;
    all.TryGetValue(key, out nowObj);
    return nowObj;
}

public static System.Collections.Generic.Dictionary<int, FunctionActivateCfg> GetAll()
{
    return all;
}

/// <summary>
/// Returns the live list, not a copy, so changes made by one caller are seen by every later caller.
/// </summary>
public static System.Collections.Generic.List<FunctionActivateCfg> GetAllList()
{
    return allList;
}
}

}
