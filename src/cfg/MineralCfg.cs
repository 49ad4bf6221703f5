/*
 * Decodes MineralCfg records, each six ints and two strings in a fixed order, into static lookup
 * tables that Load fills and Get, GetAll and GetAllList read. No value is validated: monsterId and
 * cost are stored as read, and an id seen twice makes Load throw.
 */
using Share;
using System.Collections.Generic;

// autojen generated
// source filename: Excels/军团活动_矿产资料表.xlsx


namespace cfg
{
    public class MineralCfg
    {
        public const string Path = "cfg.MineralCfg.oc";
        
        private static List<MineralCfg> allList;
        
        public int id;
        public string name;
        public int type;
        public int num;
        public int time;
        public string resPath;
        public int monsterId;
        public int cost;
        
        public MineralCfg(Octets oc)
        {
            this.id = oc.pop_int();
            // name and resPath are the string fields; this pop order is the byte layout, so
            // reordering these lines breaks decoding.
            this.name = oc.pop_string();
            this.type = oc.pop_int();
            this.num = oc.pop_int();
            this.time = oc.pop_int();
            this.resPath = oc.pop_string();
            this.monsterId = oc.pop_int();
            this.cost = oc.pop_int();
        }
        
        private static Dictionary<int, MineralCfg> all = null;
        
        public static void Load(byte[] bytes)
        {
        
            Octets os = new Octets(bytes, bytes.Length);
            all = new Dictionary<int, MineralCfg>();
            allList = new List<MineralCfg>();
            while (!os.is_empty())
            {
                var t = new MineralCfg(os);
                all.Add(t.id, t);
                allList.Add(t);
            }
        }
        
        /// <summary>
        /// Get throws before Load because all is still null; after Load, an unknown id returns null
        /// instead of throwing.
        /// </summary>
        public static MineralCfg Get(int key)
        {
            MineralCfg ret = null;
            if (all.TryGetValue(key, out ret))
            {
                return ret;
            }
            else
            {
                return null;
            }
        }
        
        public static Dictionary<int, MineralCfg> GetAll()
        {
            return all;
        }
        public static List<MineralCfg> GetAllList()
        {
            return allList;
        }
    }
}
