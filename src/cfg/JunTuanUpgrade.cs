/*
 * Decodes JunTuanUpgradeCfg records, each holding scalar fields, a list of JunTuanEffect entries
 * and a list of plain ints, all read from one shared byte stream in a fixed order. Each
 * JunTuanEffect carries its own counted int list, so the layout nests two levels of length
 * prefixes. Load builds an id-keyed dictionary and a file-ordered list, and the static getters
 * hand these out as they are.
 */
using Share;
using System.Collections.Generic;

// autojen generated
// source filename: Excels/军团升级表.xlsx


namespace cfg
{
    /// <summary>
    /// An effect entry is an id followed by a count and that many int parameters.
    /// </summary>
    public class JunTuanEffect
    {
        public int effectId;
        public List<int> effectParams = new List<int>();
        
        public JunTuanEffect(Octets oc)
        {
            this.effectId = oc.pop_int();
            {
                // For example, the ints 5, 2, 10, 20 give effectId 5 and effectParams [10, 20],
                // leaving the reader at the next field of the owning record.
                var __sizePop_ = oc.pop_int();
                for (var __i_ = 0; __i_  < __sizePop_; ++__i_)
                {
                    int __effectParams;
                    __effectParams = oc.pop_int();
                    this.effectParams.Add(__effectParams);
                }
            }
        }
    }
    
    public class JunTuanUpgradeCfg
    {
        public const string Path = "cfg.JunTuanUpgradeCfg.oc";
        
        private static List<JunTuanUpgradeCfg> allList;
        
        public int id;
        public string name;
        public int type;
        public int level;
        public int nextId;
        public int exp;
        public string desc;
        public string effectDesc;
        public string iconPath;
        public string titlePath;
        public List<JunTuanEffect> effects = new List<JunTuanEffect>();
        public List<int> extraEffects = new List<int>();
        
        public JunTuanUpgradeCfg(Octets oc)
        {
            this.id = oc.pop_int();
            this.name = oc.pop_string();
            this.type = oc.pop_int();
            this.level = oc.pop_int();
            // nextId is only stored; nothing here checks that it names a loaded record.
            this.nextId = oc.pop_int();
            this.exp = oc.pop_int();
            this.desc = oc.pop_string();
            this.effectDesc = oc.pop_string();
            this.iconPath = oc.pop_string();
            this.titlePath = oc.pop_string();
            {
                // Effects come before extraEffects in the stream, and each has its own count
                // prefix, so swapping these two blocks would read one list's data as the other's.
                var __sizePop_ = oc.pop_int();
                for (var __i_ = 0; __i_  < __sizePop_; ++__i_)
                {
                    JunTuanEffect __effects;
                    __effects = new JunTuanEffect(oc);
                    this.effects.Add(__effects);
                }
            }
            {
                var __sizePop_ = oc.pop_int();
                for (var __i_ = 0; __i_  < __sizePop_; ++__i_)
                {
                    int __extraEffects;
                    __extraEffects = oc.pop_int();
                    this.extraEffects.Add(__extraEffects);
                }
            }
        }
        
        private static Dictionary<int, JunTuanUpgradeCfg> all = null;
        
        /// <summary>
        /// Calling Load again replaces both collections with new ones, and references taken earlier
        /// from GetAll or GetAllList keep pointing at the old data.
        /// </summary>
        public static void Load(byte[] bytes)
        {
        
            Octets os = new Octets(bytes, bytes.Length);
            all = new Dictionary<int, JunTuanUpgradeCfg>();
            allList = new List<JunTuanUpgradeCfg>();
            while (!os.is_empty())
            {
                var t = new JunTuanUpgradeCfg(os);
                all.Add(t.id, t);
                allList.Add(t);
            }
        }
        
        public static JunTuanUpgradeCfg Get(int key)
        {
            JunTuanUpgradeCfg ret = null;
            if (all.TryGetValue(key, out ret))
            {
                return ret;
            }
            else
            {
                return null;
            }
        }
        
        public static Dictionary<int, JunTuanUpgradeCfg> GetAll()
        {
            return all;
        }
        public static List<JunTuanUpgradeCfg> GetAllList()
        {
            return allList;
        }
    }
}
