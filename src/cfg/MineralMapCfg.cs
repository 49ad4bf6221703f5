/*
 * Decodes MineralMapCfg records into an id-keyed dictionary and a file-ordered list, and Load must
 * run before any getter.
 */
using Share;
using System.Collections.Generic;

// autojen generated
// source filename: Excels/军团活动_矿产地图表.xlsx


namespace cfg
{
    public class MineralMapCfg
    {
        public const string Path = "cfg.MineralMapCfg.oc";
        
        private static List<MineralMapCfg> allList;
        
        public int id;
        public string name;
        public string resPath;
        public int level;
        /// <summary>
        /// Unlike the int type fields of the other tables, type is a string here, so it is read
        /// with pop_string and any code comparing it must compare text.
        /// </summary>
        public string type;
        public int explore;
        public int rob;
        
        public MineralMapCfg(Octets oc)
        {
            this.id = oc.pop_int();
            this.name = oc.pop_string();
            this.resPath = oc.pop_string();
            this.level = oc.pop_int();
            // Each record is laid out as int, string, string, int, string, int, int.
            this.type = oc.pop_string();
            this.explore = oc.pop_int();
            this.rob = oc.pop_int();
        }
        
        private static Dictionary<int, MineralMapCfg> all = null;
        
        public static void Load(byte[] bytes)
        {
        
            Octets os = new Octets(bytes, bytes.Length);
            all = new Dictionary<int, MineralMapCfg>();
            allList = new List<MineralMapCfg>();
            while (!os.is_empty())
            {
                var t = new MineralMapCfg(os);
                all.Add(t.id, t);
                // allList keeps the stream order, while the dictionary promises no order, so
                // iterate GetAllList when order matters.
                allList.Add(t);
            }
        }
        
        public static MineralMapCfg Get(int key)
        {
            MineralMapCfg ret = null;
            if (all.TryGetValue(key, out ret))
            {
                return ret;
            }
            else
            {
                return null;
            }
        }
        
        public static Dictionary<int, MineralMapCfg> GetAll()
        {
            return all;
        }
        public static List<MineralMapCfg> GetAllList()
        {
            return allList;
        }
    }
}
