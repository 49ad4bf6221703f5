/*
 * Decodes records, each an id, a startRank, an endRank and a dropId, into an id map and an ordered
 * list.
 */
using System.Collections.Generic;

namespace cfg
{
	public class BiwuRankRewardCfg {
		public const string Path = "cfg.BiwuRankRewardCfg.oc";

		private static List<BiwuRankRewardCfg> allList;

		public BiwuRankRewardCfg(Share.Octets oc)
		{
			id = oc.pop_int();
			startRank = oc.pop_int();
			endRank = oc.pop_int();
			dropId = oc.pop_int();
		}
		public int id;
		public int startRank;
		public int endRank;
		public int dropId;
		private static Dictionary<int, BiwuRankRewardCfg> all = null;

		/// <summary>
		/// 下载完成后加载数据
		/// </summary>
		public static void Load(byte[] bytes){
			Share.Octets oc = new Share.Octets(bytes, bytes.Length);
			all = new Dictionary<int, BiwuRankRewardCfg>();
			allList = new List<BiwuRankRewardCfg>();
			while (!oc.is_empty())
			{
				var ent = new BiwuRankRewardCfg(oc);
				all.Add(ent.id, ent);
				allList.Add (ent);
			}
		}

		/// <summary>
		/// Looks up only by id. Nothing here searches startRank and endRank, so finding the record
		/// that covers a given rank means scanning GetAllList.
		/// </summary>
		public static BiwuRankRewardCfg Get(int key)
		{
			BiwuRankRewardCfg res = null;
			all.TryGetValue(key, out res);
			return res;
		}

		public static Dictionary<int, BiwuRankRewardCfg> GetAll()
		{
			return all;
		}

		/// <summary>
		/// Keeps file order, which Dictionary enumeration does not promise.
		/// </summary>
		public static List<BiwuRankRewardCfg> GetAllList()
		{
			return allList;
		}

	}

}
