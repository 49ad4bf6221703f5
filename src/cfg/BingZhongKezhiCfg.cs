/*
 * Decodes records of an id plus a variable-length list of kezhi numbers, indexed by id and kept in
 * file order.
 */
using System.Collections.Generic;

namespace cfg
{
	public class BingZhongKezhiCfg {
		public const string Path = "cfg.BingZhongKezhiCfg.oc";

		private static List<BingZhongKezhiCfg> allList;

		public BingZhongKezhiCfg(Share.Octets oc)
		{
			id = oc.pop_int();
			// Reads a count, then that many pop_float values. A record with count 3 consumes one
			// int and three floats before the next record's id.
			for (int j = 0, len = oc.pop_int(); j < len; ++j)
			{
				double temp_var;
				temp_var = oc.pop_float();
				kezhi.Add(temp_var);
			}
		}
		public int id;
		public List<double> kezhi = new List<double>();
		private static Dictionary<int, BingZhongKezhiCfg> all = null;

		/// <summary>
		/// 下载完成后加载数据
		/// </summary>
		public static void Load(byte[] bytes){
			Share.Octets oc = new Share.Octets(bytes, bytes.Length);
			all = new Dictionary<int, BingZhongKezhiCfg>();
			allList = new List<BingZhongKezhiCfg>();
			while (!oc.is_empty())
			{
				var ent = new BingZhongKezhiCfg(oc);
				all.Add(ent.id, ent);
				allList.Add (ent);
			}
		}

		public static BingZhongKezhiCfg Get(int key)
		{
			BingZhongKezhiCfg res = null;
			all.TryGetValue(key, out res);
			return res;
		}

		/// <summary>
		/// Returns the shared dictionary itself, so any change a caller makes is seen by every
		/// later Get.
		/// </summary>
		public static Dictionary<int, BingZhongKezhiCfg> GetAll()
		{
			return all;
		}

		public static List<BingZhongKezhiCfg> GetAllList()
		{
			return allList;
		}

	}

}
