/*
 * Reads records that hold only a string id and indexes them by that string, keeping stream order
 * in a list.
 */
namespace cfg
{
using System.Collections.Generic;

using UnityEngine;


public class GiftCfg
{
	public const string Path = "cfg.GiftCfg.oc";
	public string id;

	public GiftCfg(Share.Octets oc)
	{
		id = oc.pop_string();
	}

	private static Dictionary<string, GiftCfg> all = null;
	private static List<GiftCfg> allList;
	public static void Load(byte[] bytes)
	{
		Share.Octets oc = new Share.Octets(bytes, bytes.Length);
		all = new Dictionary<string, GiftCfg>() ;
		allList = new List<GiftCfg>();
		while(!oc.is_empty())
		{
			GiftCfg nowData = new GiftCfg(oc);
			// Keys use the dictionary's default case-sensitive string comparison. A repeated id
			// makes Add throw.
			all.Add(nowData.id, nowData);
			allList.Add(nowData);
		}
	}

    /// <summary>
    /// Returns null when the string is not present.
    /// </summary>
    public static GiftCfg Get(string key)
    {
        GiftCfg nowObj = null;
        all.TryGetValue(key, out nowObj);
        return nowObj;
    }
    public static Dictionary<string, GiftCfg> GetAll()
    {
        return all;
    }

    public static System.Collections.Generic.List<GiftCfg> GetAllList()
    {
        return allList;
    }
}

}
