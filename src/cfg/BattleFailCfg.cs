/*
 * Decodes records of an id, a drop id and a list of int dialog values, indexed by id and kept in
 * file order.
 */
using System.Collections.Generic;

namespace cfg
{
	public class BattleFailCfg {
		public const string Path = "cfg.BattleFailCfg.oc";

		private static List<BattleFailCfg> allList;

		public BattleFailCfg(Share.Octets oc)
		{
			id = oc.pop_int();
			dropId = oc.pop_int();
			// The list is length-prefixed: one int count, then that many ints. For example, 2, 7,
			// 9 yields dialogs [7, 9], and a count of zero or below leaves the list empty.
			for (int j = 0, len = oc.pop_int(); j < len; ++j)
			{
				int temp_var;
				temp_var = oc.pop_int();
				dialogs.Add(temp_var);
			}
		}
		public int id;
		public int dropId;
		public List<int> dialogs = new List<int>();
		private static Dictionary<int, BattleFailCfg> all = null;

		/// <summary>
		/// 下载完成后加载数据
		/// </summary>
		public static void Load(byte[] bytes){
			Share.Octets oc = new Share.Octets(bytes, bytes.Length);
			all = new Dictionary<int, BattleFailCfg>();
			allList = new List<BattleFailCfg>();
			while (!oc.is_empty())
			{
				var ent = new BattleFailCfg(oc);
				all.Add(ent.id, ent);
				allList.Add (ent);
			}
		}

		public static BattleFailCfg Get(int key)
		{
			BattleFailCfg res = null;
			all.TryGetValue(key, out res);
			return res;
		}

		public static Dictionary<int, BattleFailCfg> GetAll()
		{
			return all;
		}

		public static List<BattleFailCfg> GetAllList()
		{
			return allList;
		}

	}

}
