using Share;
using System.Collections.Generic;

namespace cfg
{
	/// <summary>
	/// One item row. Fields are decoded in declaration order, which must match the packed data
	/// exactly.
	/// </summary>
	public class ItemsCfg
	{
		public const string Path = "cfg.ItemsCfg.oc";
		
		// Drop types of props (DropType), as in FixDrop.dropType and the keys of DropDetail.dropProps.
		public const int USE_TYPE_PROP_GOLD = DropType.Money;
		public const int USE_TYPE_PROP_FOOD = DropType.Food;
		public const int USE_TYPE_PROP_GEM = DropType.Yuanbao;
		public const int USE_TYPE_PROP_EXP = DropType.Exp;
		public const int USE_TYPE_PROP_HUNLI = DropType.Reputation; // shown with Consts.ICON_REPU
		public const int USE_TYPE_PROP_NAILI = DropType.NaiLi;
		public const int USE_TYPE_PROP_TIANLINGSHI = DropType.HunLi; // shown with Consts.ICON_HUNLI
		public const int USE_TYPE_PROP_WUZI = DropType.WuZi;
		// Drop types of heroes, items and equipment (DropType), as in FixDrop.dropType and
		// ItemMgr.ItemDescInfo.type.
		public const int TYPE_DROP_HERO = DropType.Hero;
		public const int TYPE_DROP_ITEM = DropType.Item;
		public const int TYPE_DROP_EQUIP = DropType.Equip;
		// Values of the type column (ItemType): hero and equipment fragments.
		public const int TYPE_HERO = ItemType.HeroFrag;
		public const int TYPE_EQUIP = ItemType.EuipFrag;
		// Value of the usage column (ItemUsage): gift box.
		public const int USE_TYPE_GIFT = ItemUsage.Gift;
		
		private static List<ItemsCfg> allList;
		
		public int itemId;
		public string name;
		public int type;
		public int usage;
		public string iconAtlas;
		public string iconSprite;
		public string description;
		public int priceType;
		public int price;
		public int max;
		public int dropFrom;
		public int dropIdAfterUse;
		
		/// <summary>
		/// Each string and int is read in sequence. Inserting or removing a field here breaks
		/// decoding of every later row.
		/// </summary>
		public ItemsCfg(Octets oc)
		{
			this.itemId = oc.pop_int();
			this.name = oc.pop_string();
			this.type = oc.pop_int();
			this.usage = oc.pop_int();
			this.iconAtlas = oc.pop_string();
			this.iconSprite = oc.pop_string();
			this.description = oc.pop_string();
			this.priceType = oc.pop_int();
			this.price = oc.pop_int();
			this.max = oc.pop_int();
			this.dropFrom = oc.pop_int();
			this.dropIdAfterUse = oc.pop_int();
		}
		
		private static Dictionary<int, ItemsCfg> all = null;
		
		/// <summary>
		/// Parses the whole table until the buffer is empty and rebuilds both the id index and the
		/// ordered list.
		/// </summary>
		public static void Load(byte[] bytes)
		{
		
			Octets os = new Octets(bytes, bytes.Length);
			all = new Dictionary<int, ItemsCfg>();
			allList = new List<ItemsCfg>();
			while (!os.is_empty())
			{
				var t = new ItemsCfg(os);
				// Keyed by itemId. A duplicate itemId makes Dictionary.Add throw, which aborts the
				// load part-way.
				all.Add(t.itemId, t);
				allList.Add(t);
			}
		}
		
		/// <summary>
		/// Returns null for an unknown id. Load must have run before this is called.
		/// </summary>
		public static ItemsCfg Get(int key)
		{
			ItemsCfg ret = null;
			if (all.TryGetValue(key, out ret))
			{
				return ret;
			}
			else
			{
				return null;
			}
		}
		
		public static Dictionary<int, ItemsCfg> GetAll()
		{
			return all;
		}
		public static List<ItemsCfg> GetAllList()
		{
			return allList;
		}
    }
}
