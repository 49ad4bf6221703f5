/*
 * For each skill the holder performs on an army of a different gender, the target's DamagePercent
 * bonus is lowered by percent and restored once the skill finishes. The changed flag pairs each
 * subtraction with a single restore.
 */
using System.Collections.Generic;

using battlelogic.handler;

namespace battlelogic.effect {
    public class ChangeOtherSexDamagePercent : HeroEffect, BeforePerformSkill, AfterPerformSkill {
        private int percent;
        private bool changed;

        public ChangeOtherSexDamagePercent(int percent) {
            this.percent = percent;
        }

        public override void attach(Army releaser, Army target) {
            // Reset on attach and detach so the flag never carries over between uses.
            changed = false;
            target.regisHandler<BeforePerformSkill>(this);
            target.regisHandler<AfterPerformSkill>(this);
        }

        public override void detach(Army target) {
            target.unregisHandler<BeforePerformSkill>(this);
            target.unregisHandler<AfterPerformSkill>(this);
            changed = false;
        }

        public void beforePerform(Army releaser, Army target, Skill skill) {
            // Genders are compared through getGender on both armies. Equal genders leave the
            // target untouched, so percent 15 applies only across genders.
            if (!changed && target.getGender() != releaser.getGender()) {
                target.addPercent((int)EffectBonus.DamagePercent, -percent);
                changed = true;
            }
        }

        public void afterPerform(Army releaser, Army target, Skill skill,bool baoji) {
            if (changed) {
                target.addPercent((int)EffectBonus.DamagePercent, percent);
                changed = false;
            }
        }
        public static ChangeOtherSexDamagePercent CreateObject(List<int> args) {
            return new ChangeOtherSexDamagePercent(args[0]); 
        }
    }
}
