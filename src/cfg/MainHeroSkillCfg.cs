/*
 * Extends SkillCfg records with two extra ints and loads them into this class's own static tables.
 * The base constructor reads the SkillCfg part first, and targetSelect and targetBingZhong follow
 * it, so the stream must hold the base fields ahead of these two.
 */
using Share;
using System.Collections.Generic;

// autojen generated
// source filename: Excels/天赋技能基础.xlsx


namespace cfg
{
    public class MainHeroSkillCfg : SkillCfg
    {
        public const string Path = "cfg.MainHeroSkillCfg.oc";
        
        private static List<MainHeroSkillCfg> allList;
        
        public int targetSelect;
        public int targetBingZhong;
        
        public MainHeroSkillCfg(Octets oc) : base(oc)
        {
            this.targetSelect = oc.pop_int();
            this.targetBingZhong = oc.pop_int();
        }
        
        private static Dictionary<int, MainHeroSkillCfg> all = null;
        
        /// <summary>
        /// The new modifier hides the base class's static members of the same name. This Load fills
        /// only this class's private collections, keyed by the inherited id.
        /// </summary>
        public static new void Load(byte[] bytes)
        {
        
            Octets os = new Octets(bytes, bytes.Length);
            all = new Dictionary<int, MainHeroSkillCfg>();
            allList = new List<MainHeroSkillCfg>();
            while (!os.is_empty())
            {
                var t = new MainHeroSkillCfg(os);
                all.Add(t.id, t);
                allList.Add(t);
            }
        }
        
        public static new MainHeroSkillCfg Get(int key)
        {
            MainHeroSkillCfg ret = null;
            // Returns null for an id not loaded into this table; before Load, the null dictionary
            // makes this throw.
            if (all.TryGetValue(key, out ret))
            {
                return ret;
            }
            else
            {
                return null;
            }
        }
        
        public static new Dictionary<int, MainHeroSkillCfg> GetAll()
        {
            return all;
        }
        public new static List<MainHeroSkillCfg> GetAllList()
        {
            return allList;
        }
    }
}
