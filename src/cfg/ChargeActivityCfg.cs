/*
 * Decodes records of id, desc, num and dropId into an id map and a list kept in file order.
 */
using System.Collections.Generic;

namespace cfg
{
	public class ChargeActivityCfg {
		public const string Path = "cfg.ChargeActivityCfg.oc";

		private static List<ChargeActivityCfg> allList;

		public ChargeActivityCfg(Share.Octets oc)
		{
			id = oc.pop_int();
			desc = oc.pop_string();
			num = oc.pop_int();
			dropId = oc.pop_int();
		}
		public int id;
		public string desc;
		public int num;
		public int dropId;
		private static Dictionary<int, ChargeActivityCfg> all = null;

		/// <summary>
		/// 下载完成后加载数据
		/// </summary>
		public static void Load(byte[] bytes){
			// A duplicate id makes Dictionary.Add throw partway through, leaving all and allList
			// already replaced and only partly filled.
			Share.Octets oc = new Share.Octets(bytes, bytes.Length);
			all = new Dictionary<int, ChargeActivityCfg>();
			allList = new List<ChargeActivityCfg>();
			while (!oc.is_empty())
			{
				var ent = new ChargeActivityCfg(oc);
				all.Add(ent.id, ent);
				allList.Add (ent);
			}
		}

		public static ChargeActivityCfg Get(int key)
		{
			ChargeActivityCfg res = null;
			all.TryGetValue(key, out res);
			return res;
		}

		public static Dictionary<int, ChargeActivityCfg> GetAll()
		{
			return all;
		}

		/// <summary>
		/// Null until Load runs. After that it is the same list object until the next Load replaces
		/// it.
		/// </summary>
		public static List<ChargeActivityCfg> GetAllList()
		{
			return allList;
		}

	}

}
