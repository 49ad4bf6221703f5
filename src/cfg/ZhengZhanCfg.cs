/*
 * Loads a table of records from a binary Octets buffer and indexes them both by id and in buffer
 * order. Load must run before Get, GetAll or GetAllList, which otherwise find null tables. Get
 * returns null for an unknown id.
 */
using System.Collections.Generic;
using Share;

namespace cfg {
	public class ZhengZhanCfg {
		public const string Path = "cfg.ZhengZhanCfg.oc";
		private static List<ZhengZhanCfg> allList;

		public int id;
		public string name;
		public int stageId;
		public int yuanbao;
		public int heroTypeId;

		/// <summary>
		/// Fields are popped in the buffer's record order, so this sequence must match the data
		/// layout.
		/// </summary>
		public ZhengZhanCfg(Octets oc) {
			id = oc.pop_int();
			name = oc.pop_string();
			stageId = oc.pop_int();
			yuanbao = oc.pop_int();
			heroTypeId = oc.pop_int();
		}
		private static Dictionary<int, ZhengZhanCfg> all = null;
		public static void Load(byte[] bytes) {
			Octets oc = new Octets(bytes, bytes.Length);
			all = new Dictionary<int, ZhengZhanCfg>();
			allList = new List<ZhengZhanCfg>();
			while(!oc.is_empty()) {
				ZhengZhanCfg cfg = new ZhengZhanCfg(oc);
				// A repeated id makes Dictionary.Add throw, which leaves the tables partly filled.
				all.Add(cfg.id, cfg);
				allList.Add(cfg);
			}
		}
		public static ZhengZhanCfg Get(int key) {
			ZhengZhanCfg res = null;
			all.TryGetValue(key, out res);
			return res;
		}
		public static Dictionary<int, ZhengZhanCfg> GetAll() {
			return all;
		}
		public static List<ZhengZhanCfg> GetAllList() {
            return allList;
        }
	}
}
