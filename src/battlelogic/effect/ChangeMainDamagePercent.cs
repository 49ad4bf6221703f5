/*
 * Lowers a main army's DamagePercent bonus by percent for the duration of one skill performed by
 * the holder. The before hook subtracts the percent and sets changed, and the after hook adds it
 * back and clears the flag, so the two are expected to run as a pair around each skill.
 */
using System.Collections.Generic;

using battlelogic.handler;

namespace battlelogic.effect
{
    public class ChangeMainDamagePercent : HeroEffect, BeforePerformSkill, AfterPerformSkill
    {
        private int	percent;
        private bool changed;

        public ChangeMainDamagePercent(int percent) {
            this.percent = percent;
        }

        public override void attach(Army releaser, Army target)
        {
            // Reset here and in detach so a reused instance never restores a bonus it did not take
            // away.
            changed = false;
            target.regisHandler<BeforePerformSkill>(this);
            target.regisHandler<AfterPerformSkill>(this);
        }

        public override void detach(Army target)
        {
            target.unregisHandler<BeforePerformSkill>(this);
            target.unregisHandler<AfterPerformSkill>(this);
            changed = false;
        }

        public void beforePerform(Army releaser, Army target, Skill skill)
        {
            // Only the skill's target is checked and modified. For example, percent 20 takes 20
            // off that target's DamagePercent until afterPerform.
            if (!changed && target.isMain())
            {
                target.addPercent((int)EffectBonus.DamagePercent, -percent);
                changed = true;
            }
        }

        public void afterPerform(Army releaser, Army target, Skill skill,bool baoji)
        {
            if(changed)
            {
                target.addPercent((int)EffectBonus.DamagePercent, percent);
                changed = false;
            }
        }

        public static ChangeMainDamagePercent CreateObject(List<int> args)
        {
            return new ChangeMainDamagePercent(args[0]); 
        }
    }
}
