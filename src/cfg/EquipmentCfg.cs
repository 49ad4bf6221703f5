/*
 * Decodes equipment records from a byte buffer and indexes them by id, with a list kept in file
 * order. Each record is a fixed sequence of ints and strings with two embedded SkillEffectParams
 * read from the same stream. Get returns null for an unknown id and needs Load to have run first.
 */
namespace cfg
{

public class EquipmentCfg
{
public const string Path = "cfg.EquipmentCfg.oc";
public int id;
public string name;
public string atlas;
public string picPath;
public int type;
public int quality;
public int initLevel;
public int maxLevel;
public int baseBingli;
public int baseWuli;
public int baseZhili;
public int extraBingli;
public int extraWuli;
public int extraZhili;
public SkillEffectParams extraEffect;
public int extraEffectBingzhong;
public string extraAttributeDesc;
public int specialAttributeNeedHero;
public SkillEffectParams specialAttribute;
public string specialAttributeDesc;
public int synthesisItemId;
public int synthesisItemNum;
public int upgradeItemId;
public int breakItemId;
public int upgradeExpPerItem;
public int dropFrom;
public int priceType;
public int price;
public string desc;
public EquipmentCfg(Share.Octets oc)
{
id = oc.pop_int();
name = oc.pop_string();
atlas = oc.pop_string();
picPath = oc.pop_string();
type = oc.pop_int();
quality = oc.pop_int();
initLevel = oc.pop_int();
maxLevel = oc.pop_int();
baseBingli = oc.pop_int();
baseWuli = oc.pop_int();
baseZhili = oc.pop_int();
extraBingli = oc.pop_int();
extraWuli = oc.pop_int();
extraZhili = oc.pop_int();
// SkillEffectParams reads its own values from the shared stream here, so its layout sits between
// extraZhili and extraEffectBingzhong. Any change to that type's reads shifts every field after
// this one.
extraEffect = new SkillEffectParams(oc);
extraEffectBingzhong = oc.pop_int();
extraAttributeDesc = oc.pop_string();
specialAttributeNeedHero = oc.pop_int();
// This second embedded SkillEffectParams is also read mid-record, so the fields after it depend on
// how many values it reads.
specialAttribute = new SkillEffectParams(oc);
specialAttributeDesc = oc.pop_string();
synthesisItemId = oc.pop_int();
synthesisItemNum = oc.pop_int();
upgradeItemId = oc.pop_int();
breakItemId = oc.pop_int();
upgradeExpPerItem = oc.pop_int();
dropFrom = oc.pop_int();
priceType = oc.pop_int();
price = oc.pop_int();
desc = oc.pop_string();
}

/// <summary>
/// This is null until Load runs. Each Load builds new collections, so a second call replaces the
/// earlier data instead of merging with it.
/// </summary>
private static System.Collections.Generic.Dictionary<int, EquipmentCfg> all = null;
private static System.Collections.Generic.List<EquipmentCfg> allList;
public static void Load(byte[] bytes)
{
	Share.Octets oc = new Share.Octets(bytes, bytes.Length);
	all = new System.Collections.Generic.Dictionary<int, EquipmentCfg>() ;
	allList = new System.Collections.Generic.List<EquipmentCfg>();
	while(!oc.is_empty())
	{
		EquipmentCfg nowData = new EquipmentCfg(oc);
		all.Add(nowData.id, nowData);
        allList.Add(nowData);
	}
}

public static EquipmentCfg Get(int key)
{
    EquipmentCfg nowObj = null;
    all.TryGetValue(key, out nowObj);
    return nowObj;
}

public static System.Collections.Generic.Dictionary<int, EquipmentCfg> GetAll()
{
    return all;
}

public static System.Collections.Generic.List<EquipmentCfg> GetAllList()
{
    return allList;
}
}

}
