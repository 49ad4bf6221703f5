/*
 * Decodes shop entry records from a Share.Octets buffer and keeps them in a static id dictionary
 * and an ordered list. Each record has seventeen fields read strictly in declaration order: the
 * id, five strings, then eleven ints, with priceCfgId read last.
 */
namespace cfg
{
public class ShopCfg
{
	public const string Path = "cfg.ShopCfg.oc";
	private static System.Collections.Generic.List<ShopCfg> allList;
	public int id;
	public string name;
	public string bigIconAtlas;
	public string bigIconSprite;
	public string smallIconAtlas;
	public string smallIconSprite;
	public int type;
	public int itemId;
	public int num;
	public int giveNum;
	public int currency;
	public int price;
	public int priceIncreasement;
	public int page;
	public int order;
	public int buyLimit;
    public int priceCfgId;
	public ShopCfg(Share.Octets oc)
	{
		id = oc.pop_int();
		name = oc.pop_string();
		bigIconAtlas = oc.pop_string();
		bigIconSprite = oc.pop_string();
		smallIconAtlas = oc.pop_string();
		smallIconSprite = oc.pop_string();
		type = oc.pop_int();
		itemId = oc.pop_int();
		num = oc.pop_int();
		giveNum = oc.pop_int();
		currency = oc.pop_int();
		price = oc.pop_int();
		priceIncreasement = oc.pop_int();
		page = oc.pop_int();
		order = oc.pop_int();
        buyLimit = oc.pop_int();
        priceCfgId = oc.pop_int();
	}

	private static System.Collections.Generic.Dictionary<int, ShopCfg> all = null;

	public static void Load(byte[] bytes)
	{
		Share.Octets oc = new Share.Octets(bytes, bytes.Length);
		all = new System.Collections.Generic.Dictionary<int, ShopCfg>();
		allList = new System.Collections.Generic.List<ShopCfg>();
		while(!oc.is_empty())
		{
            // Each constructor call moves oc past one whole record, so the loop relies on the
            // buffer holding only complete records back to back.
            ShopCfg d = new ShopCfg(oc);
			all.Add(d.id, d);
			allList.Add(d);
		}
	}

    public static ShopCfg Get(int key)
	{
        ShopCfg ret = null;
		// Unknown ids give null rather than throwing, so callers need a null check.
		all.TryGetValue(key, out ret);
		return ret;
	}

    public static System.Collections.Generic.Dictionary<int, ShopCfg> GetAll()
	{
		return all;
	}

    public static System.Collections.Generic.List<ShopCfg> GetAllList()
	{
		return allList;
	}

}
}
