/*
 * Decodes records that mix scalars, a boolean flag and a nested list of ChapterReward entries,
 * storing them by id and in file order. The nested entries are read through ChapterReward's own
 * constructor from the same stream, so both layouts must match the data.
 */
using System.Collections.Generic;

namespace cfg
{
	public class ChapterCfg {
		public const string Path = "cfg.ChapterCfg.oc";

		private static List<ChapterCfg> allList;

		public ChapterCfg(Share.Octets oc)
		{
			id = oc.pop_int();
			name = oc.pop_string();
			trialName = oc.pop_string();
			resource = oc.pop_string();
			desc = oc.pop_string();
			type = oc.pop_int();
			canSweep = oc.pop_boolean();
			// Count-prefixed: for a count of 2, two ChapterReward reads consume four ints before
			// openLevel is read.
			for (int j = 0, len = oc.pop_int(); j < len; ++j)
			{
				cfg.ChapterReward temp_var;
				temp_var = new ChapterReward(oc);
				rewards.Add(temp_var);
			}
			// These fields come after the reward list in the stream, so they cannot be moved ahead
			// of the loop.
			openLevel = oc.pop_int();
			dependChapterId = oc.pop_int();
			fightCount = oc.pop_int();
			mapResource = oc.pop_string();
		}
		public int id;
		public string name;
		public string trialName;
		public string resource;
		public string desc;
		public int type;
		public bool canSweep;
		public List<ChapterReward> rewards = new List<ChapterReward>();
		public int openLevel;
		public int dependChapterId;
		public int fightCount;
		public string mapResource;
		private static Dictionary<int, ChapterCfg> all = null;

		/// <summary>
		/// 下载完成后加载数据
		/// </summary>
		public static void Load(byte[] bytes){
			Share.Octets oc = new Share.Octets(bytes, bytes.Length);
			all = new Dictionary<int, ChapterCfg>();
			allList = new List<ChapterCfg>();
			while (!oc.is_empty())
			{
				var ent = new ChapterCfg(oc);
				all.Add(ent.id, ent);
				allList.Add (ent);
			}
		}

		public static ChapterCfg Get(int key)
		{
			ChapterCfg res = null;
			all.TryGetValue(key, out res);
			return res;
		}

		public static Dictionary<int, ChapterCfg> GetAll()
		{
			return all;
		}

		public static List<ChapterCfg> GetAllList()
		{
			return allList;
		}

	}

}
