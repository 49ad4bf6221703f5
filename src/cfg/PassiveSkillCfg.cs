/*
 * Loads PassiveSkillCfg records whose layout is exactly the SkillCfg base record, since the
 * constructor adds no reads of its own. Load keeps the records in this class's own id-keyed
 * dictionary and file-ordered list.
 */
using Share;
using System.Collections.Generic;

// autojen generated
// source filename: Assets/MyGame/RefData/MainHero/PassiveSkillCfg.xlsx


namespace cfg
{
    public class PassiveSkillCfg : SkillCfg
    {
        public const string Path = "cfg.PassiveSkillCfg.oc";
        
        private static List<PassiveSkillCfg> allList;
        
        /// <summary>
        /// To add fields here, add pops after base(oc), in the order the fields appear in the
        /// stream.
        /// </summary>
        public PassiveSkillCfg(Octets oc) : base(oc)
        {
        }
        
        private static Dictionary<int, PassiveSkillCfg> all = null;
        
        /// <summary>
        /// The new modifier hides the base static Load, Get, GetAll and GetAllList, so calls made
        /// through SkillCfg reach the base members, not these tables.
        /// </summary>
        public static new void Load(byte[] bytes)
        {
        
            Octets os = new Octets(bytes, bytes.Length);
            all = new Dictionary<int, PassiveSkillCfg>();
            allList = new List<PassiveSkillCfg>();
            while (!os.is_empty())
            {
                var t = new PassiveSkillCfg(os);
                all.Add(t.id, t);
                allList.Add(t);
            }
        }
        
        public static new PassiveSkillCfg Get(int key)
        {
            PassiveSkillCfg ret = null;
            if (all.TryGetValue(key, out ret))
            {
                return ret;
            }
            else
            {
                return null;
            }
        }
        
        public static new Dictionary<int, PassiveSkillCfg> GetAll()
        {
            return all;
        }
        public new static List<PassiveSkillCfg> GetAllList()
        {
            return allList;
        }
    }
}
