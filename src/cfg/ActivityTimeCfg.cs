/*
 * Decodes activity-time records from one Octets stream until it is empty and indexes them by id.
 * Each record holds month, day and weekday strings plus a counted list of TimeInfo ranges. Load
 * replaces both collections and throws on a duplicate id. Get returns null for an unknown id.
 */
using System.Collections.Generic;

namespace cfg
{
public class ActivityTimeCfg
{
    public ActivityTimeCfg (Share.Octets oc)
    {
        id = oc.pop_int();
        desc = oc.pop_string();
        months = oc.pop_string();
        days = oc.pop_string();
        daysOfWeek = oc.pop_string();
        { int _n = oc.pop_int();
                for( int _i = 0; _i < _n; _i ++ ) {
                TimeInfo _1 = new TimeInfo(oc);
                timeRanges.Add(_1);
                }
        }
    }
    private static Dictionary<int, ActivityTimeCfg> all = null;
    public static void Load (byte[] bytes)
    {
        Share.Octets oc = new Share.Octets(bytes,bytes.Length);
        all = new Dictionary<int, ActivityTimeCfg>();
        allList = new List<ActivityTimeCfg>();
        while (!oc.is_empty())
        {
            ActivityTimeCfg v = new ActivityTimeCfg(oc);
            all.Add(v.id, v);
            allList.Add(v);
        }
    }
    public static ActivityTimeCfg Get (int key)
    {
        ActivityTimeCfg v = null;
        all.TryGetValue(key, out v);
        return v;
    }
    public static Dictionary<int, ActivityTimeCfg> GetAll ()
    {
        return all;
    }
    private static List<ActivityTimeCfg> allList;
    public static List<ActivityTimeCfg> GetAllList()
    {
        return allList;
    }
    public const string Path = "cfg.ActivityTimeCfg.oc";
    public int id;
    public string desc;
    public string months;
    public string days;
    public string daysOfWeek;
    public List<TimeInfo> timeRanges = new List<TimeInfo>();
};
}
