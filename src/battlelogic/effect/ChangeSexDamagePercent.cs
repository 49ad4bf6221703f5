/*
 * Mirror of the outgoing gender effect, hooked on skills the holder receives. When a releaser of a
 * different gender performs a skill on the holder, the holder's DamagePercent bonus drops by
 * percent for that skill and is restored after it.
 */
using System.Collections.Generic;

using battlelogic.handler;

namespace battlelogic.effect {
	//对自己有效
    public class ChangeSexDamagePercent : HeroEffect, BeforeBePerformSkill, AfterBePerformSkill {
        private int percent;
        private bool changed;

        public ChangeSexDamagePercent(int percent) {
            this.percent = percent;
        }

        public override void attach(Army releaser, Army target) {
            // changed is reset on attach and detach so no restore leaks into a later use.
            changed = false;
            target.regisHandler<BeforeBePerformSkill>(this);
            target.regisHandler<AfterBePerformSkill>(this);
        }

        public override void detach(Army target) {
            target.unregisHandler<BeforeBePerformSkill>(this);
            target.unregisHandler<AfterBePerformSkill>(this);
            changed = false;
        }

        public void beforeBePerform(Army releaser, Army target, Skill skill) {
            if (!changed && target.getGender() != releaser.getGender()) {
                target.addPercent((int)EffectBonus.DamagePercent, -percent);
                changed = true;
            }
        }

        /// <summary>
        /// Restores exactly what beforeBePerform took. If the genders matched, nothing was taken
        /// and nothing is added back.
        /// </summary>
        public void afterBePerform(Army releaser, Army target, Skill skill,bool baoji) {
            if (changed) {
                target.addPercent((int)EffectBonus.DamagePercent, percent);
                changed = false;
            }
        }

        public static ChangeSexDamagePercent CreateObject(List<int> args) {
            return new ChangeSexDamagePercent(args[0]);
        }
    }
}
