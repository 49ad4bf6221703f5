/*
 * Decodes JunTuanFuliCfg records from one byte stream, each carrying an embedded list of
 * JunTuanConsume pairs read inline from the same stream. Load fills a dictionary keyed by id and a
 * list in file order. Get, GetAll and GetAllList only read those static fields, so they return
 * null or throw until Load has run.
 */
using Share;
using System.Collections.Generic;

// autojen generated
// source filename: Excels/军团福利.xlsx


namespace cfg
{
    /// <summary>
    /// A two-int pair whose constructor advances the shared reader by exactly two ints, which the
    /// enclosing record relies on to stay aligned.
    /// </summary>
    public class JunTuanConsume
    {
        public int currency;
        public int num;
        
        public JunTuanConsume(Octets oc)
        {
            this.currency = oc.pop_int();
            this.num = oc.pop_int();
        }
    }
    
    public class JunTuanFuliCfg
    {
        public const string Path = "cfg.JunTuanFuliCfg.oc";
        
        private static List<JunTuanFuliCfg> allList;
        
        public int id;
        public string name;
        public int type;
        public int limit;
        public List<JunTuanConsume> consume = new List<JunTuanConsume>();
        public int coolDown;
        public int dropJunliang;
        public int dropJingtie;
        public int juntuanMaterial;
        
        public JunTuanFuliCfg(Octets oc)
        {
            this.id = oc.pop_int();
            this.name = oc.pop_string();
            this.type = oc.pop_int();
            this.limit = oc.pop_int();
            {
                // This is the count prefix for consume: with a count of 2 the loop reads four ints
                // (currency, num, currency, num) before coolDown is read.
                var __sizePop_ = oc.pop_int();
                for (var __i_ = 0; __i_  < __sizePop_; ++__i_)
                {
                    JunTuanConsume __consume;
                    __consume = new JunTuanConsume(oc);
                    this.consume.Add(__consume);
                }
            }
            this.coolDown = oc.pop_int();
            this.dropJunliang = oc.pop_int();
            this.dropJingtie = oc.pop_int();
            this.juntuanMaterial = oc.pop_int();
        }
        
        private static Dictionary<int, JunTuanFuliCfg> all = null;
        
        public static void Load(byte[] bytes)
        {
        
            Octets os = new Octets(bytes, bytes.Length);
            all = new Dictionary<int, JunTuanFuliCfg>();
            allList = new List<JunTuanFuliCfg>();
            // Records are read back to back with no separator, so a record that pops too few or
            // too many values shifts every later one.
            while (!os.is_empty())
            {
                var t = new JunTuanFuliCfg(os);
                all.Add(t.id, t);
                allList.Add(t);
            }
        }
        
        public static JunTuanFuliCfg Get(int key)
        {
            JunTuanFuliCfg ret = null;
            if (all.TryGetValue(key, out ret))
            {
                return ret;
            }
            else
            {
                return null;
            }
        }
        
        public static Dictionary<int, JunTuanFuliCfg> GetAll()
        {
            return all;
        }
        public static List<JunTuanFuliCfg> GetAllList()
        {
            return allList;
        }
    }
}
