/*
 * Decodes a table of records, each holding an id, a class name string and an argument count, and
 * stores them both by id and in file order.
 */
using System.Collections.Generic;

namespace cfg
{
	public class BattleEffectCfg {
		public const string Path = "cfg.BattleEffectCfg.oc";

		private static List<BattleEffectCfg> allList;

		public BattleEffectCfg(Share.Octets oc)
		{
			id = oc.pop_int();
			className = oc.pop_string();
			argNum = oc.pop_int();
		}
		public int id;
		public string className;
		public int argNum;
		private static Dictionary<int, BattleEffectCfg> all = null;

		/// <summary>
		/// 下载完成后加载数据
		/// </summary>
		public static void Load(byte[] bytes){
			// Both collections are rebuilt from scratch on every call. References taken from
			// GetAll or GetAllList before a reload keep the old data.
			Share.Octets oc = new Share.Octets(bytes, bytes.Length);
			all = new Dictionary<int, BattleEffectCfg>();
			allList = new List<BattleEffectCfg>();
			while (!oc.is_empty())
			{
				var ent = new BattleEffectCfg(oc);
				all.Add(ent.id, ent);
				allList.Add (ent);
			}
		}

		public static BattleEffectCfg Get(int key)
		{
			BattleEffectCfg res = null;
			all.TryGetValue(key, out res);
			return res;
		}

		public static Dictionary<int, BattleEffectCfg> GetAll()
		{
			return all;
		}

		public static List<BattleEffectCfg> GetAllList()
		{
			return allList;
		}

	}

}
