/*
 * Decodes records of id, name, an int bingzhong value and a level description string into an id
 * map and an ordered list.
 */
using System.Collections.Generic;

namespace cfg
{
	public class BingKeCfg {
		public const string Path = "cfg.BingKeCfg.oc";

		private static List<BingKeCfg> allList;

		public BingKeCfg(Share.Octets oc)
		{
			id = oc.pop_int();
			name = oc.pop_string();
			bingzhong = oc.pop_int();
			levelDesc = oc.pop_string();
		}
		public int id;
		public string name;
		public int bingzhong;
		public string levelDesc;
		private static Dictionary<int, BingKeCfg> all = null;

		/// <summary>
		/// 下载完成后加载数据
		/// </summary>
		public static void Load(byte[] bytes){
			Share.Octets oc = new Share.Octets(bytes, bytes.Length);
			all = new Dictionary<int, BingKeCfg>();
			allList = new List<BingKeCfg>();
			while (!oc.is_empty())
			{
				var ent = new BingKeCfg(oc);
				// Dictionary.Add throws on a repeated id. A data file with duplicate ids therefore
				// aborts Load with both collections holding only the records before the duplicate,
				// and the earlier data is already replaced.
				all.Add(ent.id, ent);
				allList.Add (ent);
			}
		}

		public static BingKeCfg Get(int key)
		{
			BingKeCfg res = null;
			all.TryGetValue(key, out res);
			return res;
		}

		public static Dictionary<int, BingKeCfg> GetAll()
		{
			return all;
		}

		public static List<BingKeCfg> GetAllList()
		{
			return allList;
		}

	}

}
