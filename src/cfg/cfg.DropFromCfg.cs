/*
 * Loads the drop-source table, where each row has an id, a type, a description and a
 * length-prefixed list of ints. Load fills a dictionary keyed by id and a list in file order, and
 * the static getters return these same shared collections.
 */
namespace cfg { 
using System.Collections.Generic;

// 掉落来源表
public class DropFromCfg
{
 	public const string Path = "cfg.DropFromCfg.oc";
 
	private static List<DropFromCfg> allList;
 	public int id; // id
 	public int type; // 类型
 	public string desc; // 描述
	public List<int> stages = new List<int>(); // 地图列表/活动提示列表
 	
    public DropFromCfg(Share.Octets oc) {
		id = oc.pop_int();
		type = oc.pop_int();
		desc = oc.pop_string();
		{
			// The element count comes before the ints; a count of 0 leaves stages as the empty
			// list created where it is declared.
			int size = oc.pop_int();
			for (int i = 0; i < size; ++i) {
				int vElement_;
				vElement_ = oc.pop_int();
				stages.Add(vElement_);
			}
		}
    }
    
	private static Dictionary<int, DropFromCfg> all = null;
	public static void Load(byte[] bytes)
	{
		Share.Octets oc = new Share.Octets(bytes, bytes.Length);
		all = new Dictionary<int, DropFromCfg>();
		allList = new List<DropFromCfg>();
		while (!oc.is_empty()) {
			DropFromCfg v = new DropFromCfg(oc);
			// A repeated id makes Dictionary.Add throw, leaving both collections only partly
			// filled.
			all.Add(v.id, v);
			allList.Add(v);
		}
	}
	
	public static DropFromCfg Get(int key)
	{
		DropFromCfg v = null;
		all.TryGetValue(key, out v);
		return v;
	}

	public static Dictionary<int, DropFromCfg> GetAll()
	{
		return all;
	}

	public static List<DropFromCfg> GetAllList()
	{
		return allList;
	}
}
}
