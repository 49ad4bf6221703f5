/*
 * Loads Name1Cfg records, each an id and a content string, into an id-keyed dictionary and a
 * file-ordered list, which Get, GetAll and GetAllList read after Load.
 */
using Share;
using System.Collections.Generic;

namespace cfg
{
	public class Name1Cfg
	{
		public const string Path = "cfg.Name1Cfg.oc";
		
		private static List<Name1Cfg> allList;
		
		public int id;
		public string content;
		
		public Name1Cfg(Octets oc)
		{
			this.id = oc.pop_int();
			this.content = oc.pop_string();
		}
		
		private static Dictionary<int, Name1Cfg> all = null;
		
		public static void Load(byte[] bytes)
		{
		
			Octets os = new Octets(bytes, bytes.Length);
			all = new Dictionary<int, Name1Cfg>();
			allList = new List<Name1Cfg>();
			while (!os.is_empty())
			{
				var t = new Name1Cfg(os);
				// A repeated id makes Add throw, so ids must be unique within the blob; allList
				// then keeps the entries read before it.
				all.Add(t.id, t);
				allList.Add(t);
			}
		}
		
		public static Name1Cfg Get(int key)
		{
			Name1Cfg ret = null;
			if (all.TryGetValue(key, out ret))
			{
				return ret;
			}
			else
			{
				return null;
			}
		}
		
		public static Dictionary<int, Name1Cfg> GetAll()
		{
			return all;
		}
		public static List<Name1Cfg> GetAllList()
		{
			return allList;
		}
    }
}
