/*
 * Reads hole records of nine ints and two floats from a byte buffer. They are keyed by id, with a
 * list in stream order.
 */
namespace cfg
{

public class HoleCfg
{
public const string Path = "cfg.HoleCfg.oc";
public int id;
public int x;
public int y;
public int width;
public int height;
public int arrowOrien;
public int arrowDis;
public int arrowLoopDis;
public int dock;
public double rotateX;
public double rotateZ;
public HoleCfg(Share.Octets oc)
{
id = oc.pop_int();
x = oc.pop_int();
y = oc.pop_int();
width = oc.pop_int();
height = oc.pop_int();
arrowOrien = oc.pop_int();
arrowDis = oc.pop_int();
arrowLoopDis = oc.pop_int();
dock = oc.pop_int();
// The two rotation values are the only floats in each record and come last.
rotateX = oc.pop_float();
rotateZ = oc.pop_float();
}

private static System.Collections.Generic.Dictionary<int, HoleCfg> all = null;
private static System.Collections.Generic.List<HoleCfg> allList;
public static void Load(byte[] bytes)
{
	Share.Octets oc = new Share.Octets(bytes, bytes.Length);
	all = new System.Collections.Generic.Dictionary<int, HoleCfg>() ;
	allList = new System.Collections.Generic.List<HoleCfg>();
	while(!oc.is_empty())
	{
		HoleCfg nowData = new HoleCfg(oc);
		// A repeated id makes Dictionary.Add throw and leaves the collections partly filled.
		all.Add(nowData.id, nowData);
        allList.Add(nowData);
	}
}

/// <summary>
/// Returns null for an unknown id, and throws before Load has run.
/// </summary>
public static HoleCfg Get(int key)
{
    HoleCfg nowObj = null;
    all.TryGetValue(key, out nowObj);
    return nowObj;
}

public static System.Collections.Generic.Dictionary<int, HoleCfg> GetAll()
{
    return all;
}

public static System.Collections.Generic.List<HoleCfg> GetAllList()
{
    return allList;
}
}

}
