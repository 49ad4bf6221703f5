/*
 * Decodes MineCfg records of six ints and two strings, popped in declaration order, into an
 * id-keyed dictionary and a file-ordered list shared through static getters.
 */
using Share;
using System.Collections.Generic;

namespace cfg
{
	public class MineCfg
	{
		public const string Path = "cfg.MineCfg.oc";
		
		private static List<MineCfg> allList;
		
		public int id;
		public int type;
		public string name;
		public string res;
		public int duration;
		public int efficiency;
		public int baseEfficiency;
		public int robRatio;
		
		public MineCfg(Octets oc)
		{
			this.id = oc.pop_int();
			this.type = oc.pop_int();
			// name and res are strings placed between ints; reading either one with pop_int would
			// misalign every later field.
			this.name = oc.pop_string();
			this.res = oc.pop_string();
			this.duration = oc.pop_int();
			this.efficiency = oc.pop_int();
			this.baseEfficiency = oc.pop_int();
			this.robRatio = oc.pop_int();
		}
		
		private static Dictionary<int, MineCfg> all = null;
		
		public static void Load(byte[] bytes)
		{
		
			Octets os = new Octets(bytes, bytes.Length);
			all = new Dictionary<int, MineCfg>();
			allList = new List<MineCfg>();
			while (!os.is_empty())
			{
				// Each pass consumes exactly one record, and the loop stops when the reader
				// reports it is empty.
				var t = new MineCfg(os);
				all.Add(t.id, t);
				allList.Add(t);
			}
		}
		
		public static MineCfg Get(int key)
		{
			MineCfg ret = null;
			if (all.TryGetValue(key, out ret))
			{
				return ret;
			}
			else
			{
				return null;
			}
		}
		
		public static Dictionary<int, MineCfg> GetAll()
		{
			return all;
		}
		public static List<MineCfg> GetAllList()
		{
			return allList;
		}
    }
}
