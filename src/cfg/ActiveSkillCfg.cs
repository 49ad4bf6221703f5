/*
 * Reads active-skill configuration records from a binary Share.Octets stream and indexes them by
 * id. Load decodes records back to back until the stream is empty, so each constructor must
 * consume exactly its own fields in order. The base SkillCfg reads first and supplies id. Get and
 * the collection getters need Load to have run; Get returns null for an unknown id.
 */
using System.Collections.Generic;

namespace cfg
{
public class ActiveSkillCfg : SkillCfg
{
    /// <summary>
    /// Field order must match the writer exactly: the base fields first, then these scalars, then
    /// each collection as a count followed by that many entries, then the remaining fields.
    /// </summary>
    public ActiveSkillCfg (Share.Octets oc) : base(oc)
    {
        targetType = oc.pop_int();
        targetSelect = oc.pop_int();
        targetBingZhong = oc.pop_int();
        targetSize = oc.pop_int();
        cd = oc.pop_int();
        mingZhong = oc.pop_int();
        baoJiProb = oc.pop_int();
        attackRange = oc.pop_int();
        attackRadius = oc.pop_int();
        { int _n = oc.pop_int();
                for( int _i = 0; _i < _n; _i ++ ) {
                int _1;
                _1 = oc.pop_int();
                selfBuffs.Add(_1);
                }
        }
        { int _n = oc.pop_int();
                for( int _i = 0; _i < _n; _i ++ ) {
                int _1;
                _1 = oc.pop_int();
                int _2;
                _2 = oc.pop_int();
                targetBuffs.Add(_1, _2);
                }
        }
        { int _n = oc.pop_int();
                for( int _i = 0; _i < _n; _i ++ ) {
                int _1;
                _1 = oc.pop_int();
                performConditions.Add(_1);
                }
        }
        { int _n = oc.pop_int();
                for( int _i = 0; _i < _n; _i ++ ) {
                // Each SkillEffectParams reads its own fields from the same stream, so its layout
                // sits inline in this record.
                SkillEffectParams _1 = new SkillEffectParams(oc);
                beforeEffects.Add(_1);
                }
        }
        preEffect1 = oc.pop_string();
        preEffect1Duration = oc.pop_int();
        preEffect2 = oc.pop_string();
        preEffect2Duration = oc.pop_int();
        selfEffect = oc.pop_string();
        flyEffect = oc.pop_string();
        targetEffect1 = oc.pop_string();
        resultDelay = oc.pop_int();
        targetEffect2 = oc.pop_string();
        skillType = oc.pop_int();
        { int _n = oc.pop_int();
                for( int _i = 0; _i < _n; _i ++ ) {
                SkillEffectParams _1 = new SkillEffectParams(oc);
                selfEffects.Add(_1);
                }
        }
        talk = oc.pop_string();
        explode = oc.pop_boolean();
        vibrate = oc.pop_boolean();
        targetSound = oc.pop_int();
    }
    private static Dictionary<int, ActiveSkillCfg> all = null;
    /// <summary>
    /// Each call replaces both collections. A duplicate id makes Dictionary.Add throw, leaving a
    /// partly filled table behind.
    /// </summary>
    public static void Load (byte[] bytes)
    {
        Share.Octets oc = new Share.Octets(bytes,bytes.Length);
        all = new Dictionary<int, ActiveSkillCfg>();
        allList = new List<ActiveSkillCfg>();
        while (!oc.is_empty())
        {
            ActiveSkillCfg v = new ActiveSkillCfg(oc);
            all.Add(v.id, v);
            allList.Add(v);
        }
    }
    public static ActiveSkillCfg Get (int key)
    {
        ActiveSkillCfg v = null;
        // TryGetValue leaves v null for an unknown key; before Load, all is null and the call
        // throws.
        all.TryGetValue(key, out v);
        return v;
    }
    public static Dictionary<int, ActiveSkillCfg> GetAll ()
    {
        return all;
    }
    private static List<ActiveSkillCfg> allList;
    public static List<ActiveSkillCfg> GetAllList()
    {
        return allList;
    }
    public const string Path = "cfg.ActiveSkillCfg.oc";
    public int targetType;
    public int targetSelect;
    public int targetBingZhong;
    public int targetSize;
    public int cd;
    public int mingZhong;
    public int baoJiProb;
    public int attackRange;
    public int attackRadius;
    public List<int> selfBuffs = new List<int>();
    public Dictionary<int, int> targetBuffs = new Dictionary<int, int>();
    public List<int> performConditions = new List<int>();
    public List<SkillEffectParams> beforeEffects = new List<SkillEffectParams>();
    public string preEffect1;
    public int preEffect1Duration;
    public string preEffect2;
    public int preEffect2Duration;
    public string selfEffect;
    public string flyEffect;
    public string targetEffect1;
    public int resultDelay;
    public string targetEffect2;
    public int skillType;
    public List<SkillEffectParams> selfEffects = new List<SkillEffectParams>();
    public string talk;
    public bool explode;
    public bool vibrate;
    public int targetSound;
};
}
