/*
 * Decodes LuckyDropCfg records, each ending in a counted list of LuckyDropItem pairs (drop id and
 * prob) read from the same stream. Load collects the records into an id-keyed dictionary and a
 * file-ordered list.
 */
using Share;
using System.Collections.Generic;

namespace cfg
{
	/// <summary>
	/// This pair is read as two consecutive ints: dropId, then prob.
	/// </summary>
	public class LuckyDropItem
	{
		public int dropId;
		public int prob;

		public LuckyDropItem(Octets oc)
		{
			this.dropId = oc.pop_int();
			this.prob = oc.pop_int();
		}
	}
	
	
	public class LuckyDropCfg
	{
		public const string Path = "cfg.LuckyDropCfg.oc";
		
		private static List<LuckyDropCfg> allList;
		
		public int id;
		public int level;
		public int itemId;
		public int yuanbao;
		public int freeNum;
		public List<LuckyDropItem> items = new List<LuckyDropItem>();
		
		public LuckyDropCfg(Octets oc)
		{
			this.id = oc.pop_int();
			this.level = oc.pop_int();
			this.itemId = oc.pop_int();
			this.yuanbao = oc.pop_int();
			this.freeNum = oc.pop_int();
			{
				// The item list comes last in the record, so its count decides where the next
				// record begins; a count of 3 consumes six more ints.
				var __sizePop_ = oc.pop_int();
				for (var __i_ = 0; __i_  < __sizePop_; ++__i_)
				{
					LuckyDropItem __items;
					__items = new LuckyDropItem(oc);
					this.items.Add(__items);
				}
			}
		}
		
		private static Dictionary<int, LuckyDropCfg> all = null;
		
		public static void Load(byte[] bytes)
		{
		
			Octets os = new Octets(bytes, bytes.Length);
			all = new Dictionary<int, LuckyDropCfg>();
			allList = new List<LuckyDropCfg>();
			while (!os.is_empty())
			{
				var t = new LuckyDropCfg(os);
				// The same record object goes into both collections, so an edit made through one
				// view shows up in the other.
				all.Add(t.id, t);
				allList.Add(t);
			}
		}
		
		public static LuckyDropCfg Get(int key)
		{
			LuckyDropCfg ret = null;
			if (all.TryGetValue(key, out ret))
			{
				return ret;
			}
			else
			{
				return null;
			}
		}
		
		public static Dictionary<int, LuckyDropCfg> GetAll()
		{
			return all;
		}
		public static List<LuckyDropCfg> GetAllList()
		{
			return allList;
		}
    }
}
