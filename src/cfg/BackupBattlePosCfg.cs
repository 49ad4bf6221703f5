/*
 * Decodes a table of records, each an id with x and y values, from a byte buffer: Load fills a
 * dictionary keyed by id and a list in file order. Get, GetAll and GetAllList read those static
 * collections, so Load must run before any of them.
 */
using System.Collections.Generic;

namespace cfg
{
	public class BackupBattlePosCfg {
		/// <summary>
		/// Must equal the key CfgManager.GetAll registers for this class's Load.
		/// </summary>
		public const string Path = "cfg.BackupBattlePosCfg.oc";

		private static List<BackupBattlePosCfg> allList;

		public BackupBattlePosCfg(Share.Octets oc)
		{
			id = oc.pop_int();
			x = oc.pop_float();
			y = oc.pop_float();
		}
		public int id;
		public double x;
		public double y;
		private static Dictionary<int, BackupBattlePosCfg> all = null;

		/// <summary>
		/// 下载完成后加载数据
		/// </summary>
		public static void Load(byte[] bytes){
			Share.Octets oc = new Share.Octets(bytes, bytes.Length);
			all = new Dictionary<int, BackupBattlePosCfg>();
			allList = new List<BackupBattlePosCfg>();
			while (!oc.is_empty())
			{
				var ent = new BackupBattlePosCfg(oc);
				all.Add(ent.id, ent);
				allList.Add (ent);
			}
		}

		public static BackupBattlePosCfg Get(int key)
		{
			BackupBattlePosCfg res = null;
			all.TryGetValue(key, out res);
			return res;
		}

		public static Dictionary<int, BackupBattlePosCfg> GetAll()
		{
			return all;
		}

		public static List<BackupBattlePosCfg> GetAllList()
		{
			return allList;
		}

	}

}
