/*
 * Loads per-level upgrade records into a dictionary keyed by level and a list in stream order.
 * Each record is a level followed by four count-prefixed int lists.
 */
namespace cfg
{

public class EquipmentUpgradeCfg
{
public const string Path = "cfg.EquipmentUpgradeCfg.oc";
public int level;
/// <summary>
/// Only the constructor fills this list. The initialiser means a zero count still leaves an empty
/// list rather than null.
/// </summary>
public System.Collections.Generic.List<int> exp = new System.Collections.Generic.List<int>();
public System.Collections.Generic.List<int> breakItem = new System.Collections.Generic.List<int>();
public System.Collections.Generic.List<int> soldPrice = new System.Collections.Generic.List<int>();
public System.Collections.Generic.List<int> upgradeMoneyPerItem = new System.Collections.Generic.List<int>();
public EquipmentUpgradeCfg(Share.Octets oc)
{
// Each of the four lists that follow begins with its own count, read before its values, and a
// count of zero or less adds nothing. The counts are independent, so an index that is valid in one
// list need not be valid in another.
level = oc.pop_int();
{int _n = oc.pop_int(); for (int _i = 0; _i < _n; ++_i) { int _v_; _v_  = oc.pop_int(); exp.Add(_v_); }}
{int _n = oc.pop_int(); for (int _i = 0; _i < _n; ++_i) { int _v_; _v_  = oc.pop_int(); breakItem.Add(_v_); }}
{int _n = oc.pop_int(); for (int _i = 0; _i < _n; ++_i) { int _v_; _v_  = oc.pop_int(); soldPrice.Add(_v_); }}
{int _n = oc.pop_int(); for (int _i = 0; _i < _n; ++_i) { int _v_; _v_  = oc.pop_int(); upgradeMoneyPerItem.Add(_v_); }}
}

private static System.Collections.Generic.Dictionary<int, EquipmentUpgradeCfg> all = null;
private static System.Collections.Generic.List<EquipmentUpgradeCfg> allList;
public static void Load(byte[] bytes)
{
	Share.Octets oc = new Share.Octets(bytes, bytes.Length);
	all = new System.Collections.Generic.Dictionary<int, EquipmentUpgradeCfg>() ;
	allList = new System.Collections.Generic.List<EquipmentUpgradeCfg>();
	while(!oc.is_empty())
	{
		EquipmentUpgradeCfg nowData = new EquipmentUpgradeCfg(oc);
		// A repeated level makes Dictionary.Add throw and stops the load with partial data.
		all.Add(nowData.level, nowData);
        allList.Add(nowData);
	}
}

public static EquipmentUpgradeCfg Get(int key)
{
    EquipmentUpgradeCfg nowObj = null;
    all.TryGetValue(key, out nowObj);
    return nowObj;
}

public static System.Collections.Generic.Dictionary<int, EquipmentUpgradeCfg> GetAll()
{
    return all;
}

public static System.Collections.Generic.List<EquipmentUpgradeCfg> GetAllList()
{
    return allList;
}
}

}
