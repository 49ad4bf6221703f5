/*
 * Decodes OnlineRewardCfg records of three ints (id, time, dropId) into an id-keyed dictionary and
 * a file-ordered list, and Load must run before any getter.
 */
using Share;
using System.Collections.Generic;

// autojen generated
// source filename: Excels/在线奖励表.xlsx


namespace cfg
{
    public class OnlineRewardCfg
    {
        public const string Path = "cfg.OnlineRewardCfg.oc";
        
        private static List<OnlineRewardCfg> allList;
        
        public int id;
        public int time;
        public int dropId;
        
        public OnlineRewardCfg(Octets oc)
        {
            // Each record is exactly three ints, so a blob holding 12 ints yields four records.
            this.id = oc.pop_int();
            this.time = oc.pop_int();
            this.dropId = oc.pop_int();
        }
        
        private static Dictionary<int, OnlineRewardCfg> all = null;
        
        public static void Load(byte[] bytes)
        {
        
            Octets os = new Octets(bytes, bytes.Length);
            all = new Dictionary<int, OnlineRewardCfg>();
            allList = new List<OnlineRewardCfg>();
            while (!os.is_empty())
            {
                var t = new OnlineRewardCfg(os);
                all.Add(t.id, t);
                allList.Add(t);
            }
        }
        
        /// <summary>
        /// Returns null for an unknown id, so the caller must check the result before reading time
        /// or dropId.
        /// </summary>
        public static OnlineRewardCfg Get(int key)
        {
            OnlineRewardCfg ret = null;
            if (all.TryGetValue(key, out ret))
            {
                return ret;
            }
            else
            {
                return null;
            }
        }
        
        public static Dictionary<int, OnlineRewardCfg> GetAll()
        {
            return all;
        }
        /// <summary>
        /// The list keeps file order, which the dictionary does not promise.
        /// </summary>
        public static List<OnlineRewardCfg> GetAllList()
        {
            return allList;
        }
    }
}
