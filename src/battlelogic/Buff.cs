/*
 * Wraps one configured SkillBuff. The constructor builds one HeroEffect per configured effect
 * parameter. Attach computes an end time from the configured duration plus the target's
 * type-specific bonuses, then attaches every effect; Dettach detaches them and clears the end
 * time. Tick only reports expiry, so the caller must call Dettach itself. IsTheSameSerial and
 * CanReplaceTo compare another buff id's config with this one by flag and priority.
 */
using System;
using System.Collections.Generic;
using cfg;
using battlelogic.effect;

namespace battlelogic
{
    public class Buff
    {
        public const int BUFF = BuffType.positiveBuff;
        public const int DEBUFF = BuffType.negativeBuff;
        public const int PC_STATUS = BuffType.positiveStatus;
        public const int STATUS = BuffType.negativeStatus;

        private SkillBuff buffCfg;
        /// <summary>
        /// Absolute battle time at which the buff expires; -1 means not attached, which keeps Tick
        /// returning false.
        /// </summary>
        private float endTime = -1;
        private List<HeroEffect> effects = new List<HeroEffect>();

        public Buff(int id)
        {
            buffCfg = SkillBuff.Get(id);
            foreach (SkillEffectParams p in buffCfg.effectParams)
            {
                effects.Add(Singleton<EffectManager>.Instance.GetEffect(p.id, p.args));
            }
        }

        public int Id
        {
            get { return buffCfg.id; }
        }

        public int Type
        {
            get { return buffCfg.type; }
        }

        public bool IsTheSameSerial(int id)
        {
            SkillBuff buffCfgNew = SkillBuff.Get(id);
            return buffCfgNew.flag == buffCfg.flag;
        }

        public bool CanReplaceTo(int id)
        {
            SkillBuff buffCfgNew = SkillBuff.Get(id);
            // The flag must match, and an equal priority also allows replacement, so re-applying
            // the same id returns true.
            return buffCfgNew.flag == buffCfg.flag && buffCfgNew.priority >= buffCfg.priority;
        }

        public bool Tick(float time)
        {
            if (endTime < 0) {
                return false;
            }
            return time >= endTime;
        }

        public void Attach(Army releaser, Army army)
        {
            // The config duration is in milliseconds. Example: 4000 with type Bad, percent 50 and
            // fixed 1000 gives 4 + 4*50/100 + 1000/1000 = 7 seconds.
            float duration = buffCfg.duration / 1000f;
            if(buffCfg.type == (int)SkillBuffType.Zhibu_Bad)
            {
                duration += duration * army.getPercent(9) / 100 + army.getFixed(9) / 1000.0f;
            }
            else if(buffCfg.type == (int)SkillBuffType.Bad)
            {
                duration += duration * army.getPercent(10) / 100 + army.getFixed(10) / 1000.0f;
            }
            else if(buffCfg.type == (int)SkillBuffType.Good)
            {
                duration += duration * army.getPercent(11) / 100 + army.getFixed(11) / 1000.0f;
            }
            endTime = Battle.time + duration;
            foreach(HeroEffect e in effects)
            {
                e.attach(releaser, army);
            }
        }

        public void Dettach(Army army)
        {
            foreach (HeroEffect e in effects)
            {
                e.detach(army);
            }
            endTime = -1;
        }

        public void Destroy()
        {
            this.buffCfg = null;
            endTime = -1;
            this.effects = null;
        }
    }

}
