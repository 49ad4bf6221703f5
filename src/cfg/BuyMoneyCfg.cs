/*
 * Decodes records of id, buyTimes and moneyMin into an id map and an ordered list for lookup after
 * Load.
 */
using System.Collections.Generic;

namespace cfg
{
	public class BuyMoneyCfg {
		public const string Path = "cfg.BuyMoneyCfg.oc";

		private static List<BuyMoneyCfg> allList;

		public BuyMoneyCfg(Share.Octets oc)
		{
			id = oc.pop_int();
			buyTimes = oc.pop_int();
			moneyMin = oc.pop_int();
		}
		public int id;
		public int buyTimes;
		public int moneyMin;
		private static Dictionary<int, BuyMoneyCfg> all = null;

		/// <summary>
		/// 下载完成后加载数据
		/// </summary>
		public static void Load(byte[] bytes){
			// bytes must be non-null, since its Length is read here. The loop then reads records
			// until the stream reports empty.
			Share.Octets oc = new Share.Octets(bytes, bytes.Length);
			all = new Dictionary<int, BuyMoneyCfg>();
			allList = new List<BuyMoneyCfg>();
			while (!oc.is_empty())
			{
				var ent = new BuyMoneyCfg(oc);
				all.Add(ent.id, ent);
				allList.Add (ent);
			}
		}

		/// <summary>
		/// Before the first Load the map is null, and this call throws.
		/// </summary>
		public static BuyMoneyCfg Get(int key)
		{
			BuyMoneyCfg res = null;
			all.TryGetValue(key, out res);
			return res;
		}

		public static Dictionary<int, BuyMoneyCfg> GetAll()
		{
			return all;
		}

		public static List<BuyMoneyCfg> GetAllList()
		{
			return allList;
		}

	}

}
