/*
 * Loads Name3Cfg records of an id and a content string into static collections: a dictionary for
 * lookup by id and a list that keeps file order.
 */
using Share;
using System.Collections.Generic;

namespace cfg
{
	public class Name3Cfg
	{
		public const string Path = "cfg.Name3Cfg.oc";
		
		private static List<Name3Cfg> allList;
		
		public int id;
		public string content;
		
		public Name3Cfg(Octets oc)
		{
			this.id = oc.pop_int();
			this.content = oc.pop_string();
		}
		
		private static Dictionary<int, Name3Cfg> all = null;
		
		public static void Load(byte[] bytes)
		{
		
			Octets os = new Octets(bytes, bytes.Length);
			all = new Dictionary<int, Name3Cfg>();
			allList = new List<Name3Cfg>();
			while (!os.is_empty())
			{
				var t = new Name3Cfg(os);
				// A duplicate id makes Add throw mid-load, leaving the records read so far in both
				// collections.
				all.Add(t.id, t);
				allList.Add(t);
			}
		}
		
		public static Name3Cfg Get(int key)
		{
			Name3Cfg ret = null;
			if (all.TryGetValue(key, out ret))
			{
				return ret;
			}
			else
			{
				return null;
			}
		}
		
		public static Dictionary<int, Name3Cfg> GetAll()
		{
			return all;
		}
		public static List<Name3Cfg> GetAllList()
		{
			return allList;
		}
    }
}
