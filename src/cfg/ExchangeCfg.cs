/*
 * Reads exchange records made of ints and one string from a byte buffer. They are indexed by id,
 * and a list keeps their file order.
 */
namespace cfg
{

public class ExchangeCfg
{
public const string Path = "cfg.ExchangeCfg.oc";
public int id;
public int reputation;
public int dropId;
public string desc;
public int dailyExchangeTime;
public int totalExchangeTime;
public ExchangeCfg(Share.Octets oc)
{
id = oc.pop_int();
reputation = oc.pop_int();
dropId = oc.pop_int();
// The string sits between dropId and dailyExchangeTime in the stream, so the read order here must
// follow that layout.
desc = oc.pop_string();
dailyExchangeTime = oc.pop_int();
totalExchangeTime = oc.pop_int();
}

private static System.Collections.Generic.Dictionary<int, ExchangeCfg> all = null;
private static System.Collections.Generic.List<ExchangeCfg> allList;
public static void Load(byte[] bytes)
{
	Share.Octets oc = new Share.Octets(bytes, bytes.Length);
	all = new System.Collections.Generic.Dictionary<int, ExchangeCfg>() ;
	allList = new System.Collections.Generic.List<ExchangeCfg>();
	while(!oc.is_empty())
	{
		ExchangeCfg nowData = new ExchangeCfg(oc);
		all.Add(nowData.id, nowData);
        allList.Add(nowData);
	}
}

/// <summary>
/// Returns null for an unknown id. It throws if called before Load, because the dictionary is still
/// null.
/// </summary>
public static ExchangeCfg Get(int key)
{
    ExchangeCfg nowObj = null;
    all.TryGetValue(key, out nowObj);
    return nowObj;
}

public static System.Collections.Generic.Dictionary<int, ExchangeCfg> GetAll()
{
    return all;
}

public static System.Collections.Generic.List<ExchangeCfg> GetAllList()
{
    return allList;
}
}

}
