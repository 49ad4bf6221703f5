/*
 * Decodes hero definitions from a byte buffer and indexes them by id, with a list kept in stream
 * order. Each definition is a long fixed sequence of ints, strings, bools, floats and
 * count-prefixed lists. Nested HeroPropertyChange records are read inline from the same stream, so
 * every pop here and in that type must match the buffer layout. Load must run before any getter.
 */
namespace cfg
{

public class HeroCfg
{
public const string Path = "cfg.HeroCfg.oc";
public int id;
public string name;
public string desc;
public int quality;
public int type;
public int biaoshi;
public int modelId;
public int career;
public string typedesc;
public bool gender;
public int updateExp;
/// <summary>
/// Read with pop_float and stored as a double.
/// </summary>
public double practiceMoneyFactor;
public int initLevel;
public int initMaxLevel;
public bool canImprove;
public int bingZhongCfgId;
public int bingKe;
/// <summary>
/// skills, lianXieIds and evolveCost are each read as a count followed by that many ints. Because
/// of the initialisers, a zero count leaves them empty, never null.
/// </summary>
public System.Collections.Generic.List<int> skills = new System.Collections.Generic.List<int>();
public int basePrice;
public int initBingli;
public int initWuli;
public int initZhili;
public int finalBingli;
public int finalWuli;
public int finalZhili;
/// <summary>
/// propertyAddition and propertyIncrease each hold a count followed by that many three-value
/// HeroPropertyChange records. The two counts are independent.
/// </summary>
public System.Collections.Generic.List<HeroPropertyChange> propertyAddition = new System.Collections.Generic.List<HeroPropertyChange>();
public System.Collections.Generic.List<HeroPropertyChange> propertyIncrease = new System.Collections.Generic.List<HeroPropertyChange>();
public int skillVoiceId;
public int retreatVoiceId;
public int backupVoiceId;
public System.Collections.Generic.List<int> lianXieIds = new System.Collections.Generic.List<int>();
public int heroFragId;
public int heroFragNeedAmount;
public int baseHunli;
public int dropFrom;
public bool isInAlbum;
public bool canSell;
public bool canBeEat;
public bool hasSkill;
public bool canEquip;
public bool canEvolve;
public bool hasJiban;
public bool canUpgrade;
public bool canXiuLian;
public System.Collections.Generic.List<int> evolveCost = new System.Collections.Generic.List<int>();
public int xiuLianAddon;
public int xiuLianExp;
public int priceType;
public int price;
public HeroCfg(Share.Octets oc)
{
id = oc.pop_int();
name = oc.pop_string();
desc = oc.pop_string();
quality = oc.pop_int();
type = oc.pop_int();
biaoshi = oc.pop_int();
modelId = oc.pop_int();
career = oc.pop_int();
typedesc = oc.pop_string();
gender = oc.pop_boolean();
updateExp = oc.pop_int();
practiceMoneyFactor = oc.pop_float();
initLevel = oc.pop_int();
initMaxLevel = oc.pop_int();
canImprove = oc.pop_boolean();
bingZhongCfgId = oc.pop_int();
bingKe = oc.pop_int();
{int _n = oc.pop_int(); for (int _i = 0; _i < _n; ++_i) { int _v_; _v_  = oc.pop_int(); skills.Add(_v_); }}
basePrice = oc.pop_int();
initBingli = oc.pop_int();
initWuli = oc.pop_int();
initZhili = oc.pop_int();
finalBingli = oc.pop_int();
finalWuli = oc.pop_int();
finalZhili = oc.pop_int();
{int _n = oc.pop_int(); for (int _i = 0; _i < _n; ++_i) { HeroPropertyChange _v_; _v_  = new HeroPropertyChange(oc); propertyAddition.Add(_v_); }}
{int _n = oc.pop_int(); for (int _i = 0; _i < _n; ++_i) { HeroPropertyChange _v_; _v_  = new HeroPropertyChange(oc); propertyIncrease.Add(_v_); }}
skillVoiceId = oc.pop_int();
retreatVoiceId = oc.pop_int();
backupVoiceId = oc.pop_int();
{int _n = oc.pop_int(); for (int _i = 0; _i < _n; ++_i) { int _v_; _v_  = oc.pop_int(); lianXieIds.Add(_v_); }}
heroFragId = oc.pop_int();
heroFragNeedAmount = oc.pop_int();
baseHunli = oc.pop_int();
dropFrom = oc.pop_int();
// The nine flags from isInAlbum to canXiuLian are read back to back. Their order here must match
// the buffer, because a swap would silently give each flag its neighbour's value.
isInAlbum = oc.pop_boolean();
canSell = oc.pop_boolean();
canBeEat = oc.pop_boolean();
hasSkill = oc.pop_boolean();
canEquip = oc.pop_boolean();
canEvolve = oc.pop_boolean();
hasJiban = oc.pop_boolean();
canUpgrade = oc.pop_boolean();
canXiuLian = oc.pop_boolean();
{int _n = oc.pop_int(); for (int _i = 0; _i < _n; ++_i) { int _v_; _v_  = oc.pop_int(); evolveCost.Add(_v_); }}
xiuLianAddon = oc.pop_int();
xiuLianExp = oc.pop_int();
priceType = oc.pop_int();
price = oc.pop_int();
}

/// <summary>
/// Both collections are replaced on each Load and shared by all callers; GetAll and GetAllList hand
/// out these same instances.
/// </summary>
private static System.Collections.Generic.Dictionary<int, HeroCfg> all = null;
private static System.Collections.Generic.List<HeroCfg> allList;
public static void Load(byte[] bytes)
{
	Share.Octets oc = new Share.Octets(bytes, bytes.Length);
	all = new System.Collections.Generic.Dictionary<int, HeroCfg>() ;
	allList = new System.Collections.Generic.List<HeroCfg>();
	while(!oc.is_empty())
	{
		HeroCfg nowData = new HeroCfg(oc);
		// A repeated id makes Dictionary.Add throw and leaves the load half done.
		all.Add(nowData.id, nowData);
        allList.Add(nowData);
	}
}

public static HeroCfg Get(int key)
{
    HeroCfg nowObj = null;
    all.TryGetValue(key, out nowObj);
    return nowObj;
}

public static System.Collections.Generic.Dictionary<int, HeroCfg> GetAll()
{
    return all;
}

public static System.Collections.Generic.List<HeroCfg> GetAllList()
{
    return allList;
}
}

}
