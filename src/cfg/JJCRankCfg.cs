/*
 * Reads the rank reward table, where each record is six ints popped in declaration order. Load
 * gathers the records into an id-keyed dictionary and a file-ordered list that all callers share.
 */
using Share;
using System.Collections.Generic;

namespace cfg
{
	public class JJCRankCfg
	{
		public const string Path = "cfg.JJCRankCfg.oc";
		
		private static List<JJCRankCfg> allList;
		
		public int id;
		public int startRank;
		public int endRank;
		public int dropId;
		public int reputation;
		public int money;
		
		public JJCRankCfg(Octets oc)
		{
			this.id = oc.pop_int();
			this.startRank = oc.pop_int();
			this.endRank = oc.pop_int();
			this.dropId = oc.pop_int();
			this.reputation = oc.pop_int();
			this.money = oc.pop_int();
		}
		
		private static Dictionary<int, JJCRankCfg> all = null;
		
		public static void Load(byte[] bytes)
		{
		
			Octets os = new Octets(bytes, bytes.Length);
			all = new Dictionary<int, JJCRankCfg>();
			allList = new List<JJCRankCfg>();
			while (!os.is_empty())
			{
				var t = new JJCRankCfg(os);
				// Add throws if two records share an id, which stops the load midway with both
				// collections already assigned and partly filled.
				all.Add(t.id, t);
				allList.Add(t);
			}
		}
		
		/// <summary>
		/// Returns null for an unknown id, but throws before Load because all is still null.
		/// </summary>
		public static JJCRankCfg Get(int key)
		{
			JJCRankCfg ret = null;
			if (all.TryGetValue(key, out ret))
			{
				return ret;
			}
			else
			{
				return null;
			}
		}
		
		public static Dictionary<int, JJCRankCfg> GetAll()
		{
			return all;
		}
		public static List<JJCRankCfg> GetAllList()
		{
			return allList;
		}
    }
}
