/*
 * Gives the releaser a temporary fixed and percent bonus on valueType for any skill whose target
 * currently has a buff. The bonus is added in the before hook and removed in the after hook, with
 * changed ensuring one removal per addition.
 */
using battlelogic.handler;

namespace battlelogic.effect {
    public class ChangeWithBuff : HeroEffect, BeforePerformSkill, AfterPerformSkill {
        private int valueType;
        private int changeFixed;
        private int changePercent;
        private bool changed;

        public ChangeWithBuff(int valueType, int changeFixed, int changePercent) {
            this.valueType = valueType;
            this.changeFixed = changeFixed;
            this.changePercent = changePercent;
        }

        public override void attach(Army releaser, Army target) {
            target.regisHandler<BeforePerformSkill>(this);
            target.regisHandler<AfterPerformSkill>(this);
        }

        public override void detach(Army target) {
            target.unregisHandler<BeforePerformSkill>(this);
            target.unregisHandler<AfterPerformSkill>(this);
        }

        public void beforePerform(Army releaser, Army target, Skill skill) {
            // The buff check uses the skill's target, while the bonus goes to the releaser.
            if (target.haveBuff() && !changed) {
                changed = true;
                releaser.addFixed(valueType, changeFixed);
                releaser.addPercent(valueType, changePercent);
            }
        }

        public void afterPerform(Army releaser, Army target, Skill skill, bool baoji) {
            if (changed) {
                // Runs regardless of the target's current buffs, so the bonus is still removed
                // even if the target lost its buff during the skill.
                changed = false;
                releaser.addFixed(valueType, -changeFixed);
                releaser.addPercent(valueType, -changePercent);
            }
        }
    }
}
