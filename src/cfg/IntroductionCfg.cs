/*
 * Decodes the introduction table from a byte blob into records and keeps them in two static views:
 * a dictionary keyed by id for lookup and a list in file order. Load must run before Get, GetAll
 * or GetAllList, because both collections stay null until then.
 */
using Share;
using System.Collections.Generic;

// autojen generated
// source filename: Assets/MyGame/RefData/IntroductionCfg.xlsx


namespace cfg
{
    public class IntroductionCfg
    {
        public const string Path = "cfg.IntroductionCfg.oc";
        
        private static List<IntroductionCfg> allList;
        
        public int id;
        public int type;
        public int dropId;
        public List<int> dialogs = new List<int>();
        
        /// <summary>
        /// Fields are popped in the exact order they sit in the stream, so reordering these reads
        /// misaligns this record and every one after it.
        /// </summary>
        public IntroductionCfg(Octets oc)
        {
            this.id = oc.pop_int();
            this.type = oc.pop_int();
            this.dropId = oc.pop_int();
            {
                // The dialogs list is stored as an int count followed by that many ints; a count
                // of 0 or below leaves the list empty.
                var __sizePop_ = oc.pop_int();
                for (var __i_ = 0; __i_  < __sizePop_; ++__i_)
                {
                    int __dialogs;
                    __dialogs = oc.pop_int();
                    this.dialogs.Add(__dialogs);
                }
            }
        }
        
        private static Dictionary<int, IntroductionCfg> all = null;
        
        public static void Load(byte[] bytes)
        {
        
            Octets os = new Octets(bytes, bytes.Length);
            all = new Dictionary<int, IntroductionCfg>();
            allList = new List<IntroductionCfg>();
            while (!os.is_empty())
            {
                var t = new IntroductionCfg(os);
                all.Add(t.id, t);
                allList.Add(t);
            }
        }
        
        public static IntroductionCfg Get(int key)
        {
            IntroductionCfg ret = null;
            if (all.TryGetValue(key, out ret))
            {
                return ret;
            }
            else
            {
                return null;
            }
        }
        
        public static Dictionary<int, IntroductionCfg> GetAll()
        {
            return all;
        }
        public static List<IntroductionCfg> GetAllList()
        {
            return allList;
        }
    }
}
