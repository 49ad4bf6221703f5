/*
 * Decodes audio records from an Octets stream until it is empty and indexes them by id. The
 * constructor reads fields in a fixed order, so the layout must match the writer. Load replaces
 * both collections and throws on a duplicate id; Get returns null for an unknown id.
 */
using System.Collections.Generic;

namespace cfg
{
public class AudioCfg
{
    public AudioCfg (Share.Octets oc)
    {
        id = oc.pop_int();
        resource = oc.pop_string();
        type = oc.pop_int();
        mode = oc.pop_int();
        // Distances and volume are read with pop_float but stored in double fields.
        minDistance = oc.pop_float();
        maxDistance = oc.pop_float();
        loop = oc.pop_boolean();
        loopInterval = oc.pop_int();
        volume = oc.pop_float();
    }
    private static Dictionary<int, AudioCfg> all = null;
    public static void Load (byte[] bytes)
    {
        Share.Octets oc = new Share.Octets(bytes,bytes.Length);
        all = new Dictionary<int, AudioCfg>();
        allList = new List<AudioCfg>();
        while (!oc.is_empty())
        {
            AudioCfg v = new AudioCfg(oc);
            all.Add(v.id, v);
            allList.Add(v);
        }
    }
    public static AudioCfg Get (int key)
    {
        AudioCfg v = null;
        all.TryGetValue(key, out v);
        return v;
    }
    public static Dictionary<int, AudioCfg> GetAll ()
    {
        return all;
    }
    private static List<AudioCfg> allList;
    public static List<AudioCfg> GetAllList()
    {
        return allList;
    }
    public const string Path = "cfg.AudioCfg.oc";
    public int id;
    public string resource;
    public int type;
    public int mode;
    public double minDistance;
    public double maxDistance;
    public bool loop;
    public int loopInterval;
    public double volume;
};
}
