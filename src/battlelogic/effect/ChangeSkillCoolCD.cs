/*
 * Adds change to the target's fixed SkillCD bonus while attached and subtracts it on detach, so
 * the bonus lasts exactly as long as the effect.
 */
using battlelogic.handler;
using System.Collections.Generic;

namespace battlelogic.effect
{
    public sealed class ChangeSkillCoolCD: HeroEffect
    {
        private int change;

        public ChangeSkillCoolCD (int change)
        {
            this.change = change;
        }

        public static ChangeSkillCoolCD CreateObject(List<int> args)
        {
            return new ChangeSkillCoolCD(args[0]); 
        }

        public override void attach (Army releaser, Army target)
        {
            target.addFixed((int)EffectBonus.SkillCD, change);
        }

        public override void detach (Army target)
        {
            // Must mirror attach exactly, or the SkillCD bonus drifts after each attach and detach
            // pair.
            target.addFixed((int)EffectBonus.SkillCD, -change);
        }
    }
}
