/*
 * Reads hero display records, each five strings and one flag per id, from a byte buffer. They are
 * keyed by id, with a list in stream order.
 */
namespace cfg
{

public class HeroModelCfg
{
public const string Path = "cfg.HeroModelCfg.oc";
public int id;
public string card;
public string headAtlas;
public string headSprite;
public string model;
public string background;
public bool isCardFaceLeft;
public HeroModelCfg(Share.Octets oc)
{
id = oc.pop_int();
card = oc.pop_string();
headAtlas = oc.pop_string();
headSprite = oc.pop_string();
model = oc.pop_string();
background = oc.pop_string();
// The bool comes last in each record. Reading it out of order would shift every following record
// in the buffer.
isCardFaceLeft = oc.pop_boolean();
}

private static System.Collections.Generic.Dictionary<int, HeroModelCfg> all = null;
private static System.Collections.Generic.List<HeroModelCfg> allList;
public static void Load(byte[] bytes)
{
	Share.Octets oc = new Share.Octets(bytes, bytes.Length);
	all = new System.Collections.Generic.Dictionary<int, HeroModelCfg>() ;
	allList = new System.Collections.Generic.List<HeroModelCfg>();
	while(!oc.is_empty())
	{
		HeroModelCfg nowData = new HeroModelCfg(oc);
		all.Add(nowData.id, nowData);
        allList.Add(nowData);
	}
}

/// <summary>
/// Returns null for an unknown id. It throws if called before Load, because the dictionary is still
/// null.
/// </summary>
public static HeroModelCfg Get(int key)
{
    HeroModelCfg nowObj = null;
    all.TryGetValue(key, out nowObj);
    return nowObj;
}

public static System.Collections.Generic.Dictionary<int, HeroModelCfg> GetAll()
{
    return all;
}

public static System.Collections.Generic.List<HeroModelCfg> GetAllList()
{
    return allList;
}
}

}
