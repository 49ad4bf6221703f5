/*
 * Loads Name2Cfg records, each an int id followed by a content string, into a dictionary keyed by
 * id and a list in file order, both of which stay null until Load runs.
 */
using Share;
using System.Collections.Generic;

namespace cfg
{
	public class Name2Cfg
	{
		public const string Path = "cfg.Name2Cfg.oc";
		
		private static List<Name2Cfg> allList;
		
		public int id;
		public string content;
		
		public Name2Cfg(Octets oc)
		{
			this.id = oc.pop_int();
			this.content = oc.pop_string();
		}
		
		private static Dictionary<int, Name2Cfg> all = null;
		
		public static void Load(byte[] bytes)
		{
		
			Octets os = new Octets(bytes, bytes.Length);
			all = new Dictionary<int, Name2Cfg>();
			allList = new List<Name2Cfg>();
			while (!os.is_empty())
			{
				var t = new Name2Cfg(os);
				// Add throws on a repeated id and stops the load there, so each id in the blob
				// must appear only once.
				all.Add(t.id, t);
				allList.Add(t);
			}
		}
		
		public static Name2Cfg Get(int key)
		{
			Name2Cfg ret = null;
			if (all.TryGetValue(key, out ret))
			{
				return ret;
			}
			else
			{
				return null;
			}
		}
		
		public static Dictionary<int, Name2Cfg> GetAll()
		{
			return all;
		}
		public static List<Name2Cfg> GetAllList()
		{
			return allList;
		}
    }
}
