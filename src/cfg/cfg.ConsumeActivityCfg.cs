/*
 * Loads the consumption-activity reward table from a binary blob and serves its rows either by id
 * or as a list in file order. Load builds both collections together, and Get, GetAll and
 * GetAllList only read them.
 */
namespace cfg { 
using System.Collections.Generic;

// 消费活动奖励表
public class ConsumeActivityCfg
{
 	public const string Path = "cfg.ConsumeActivityCfg.oc";
 
	private static List<ConsumeActivityCfg> allList;
 	public int id; // 活动编号
 	public string desc; // 描述
 	public int num; // 元宝数量
 	public int dropId; // 奖励ID
 	
    /// <summary>
    /// Pops id, desc, num and dropId in stream order, so this order has to match the data layout.
    /// </summary>
    public ConsumeActivityCfg(Share.Octets oc) {
		id = oc.pop_int();
		desc = oc.pop_string();
		num = oc.pop_int();
		dropId = oc.pop_int();
    }
    
	private static Dictionary<int, ConsumeActivityCfg> all = null;
	public static void Load(byte[] bytes)
	{
		Share.Octets oc = new Share.Octets(bytes, bytes.Length);
		all = new Dictionary<int, ConsumeActivityCfg>();
		allList = new List<ConsumeActivityCfg>();
		while (!oc.is_empty()) {
			ConsumeActivityCfg v = new ConsumeActivityCfg(oc);
			// Dictionary.Add throws on a repeated id, which stops Load partway with both
			// collections only partly filled.
			all.Add(v.id, v);
			allList.Add(v);
		}
	}
	
	/// <summary>
	/// Returns null for an unknown key; before Load runs, the dictionary is null, so this call
	/// throws.
	/// </summary>
	public static ConsumeActivityCfg Get(int key)
	{
		ConsumeActivityCfg v = null;
		all.TryGetValue(key, out v);
		return v;
	}

	public static Dictionary<int, ConsumeActivityCfg> GetAll()
	{
		return all;
	}

	public static List<ConsumeActivityCfg> GetAllList()
	{
		return allList;
	}
}
}
