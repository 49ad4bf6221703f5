/*
 * While the holder performs a skill and itself has a debuff, the releaser gets a temporary fixed
 * and percent bonus on valueType. The bonus is added in the before hook and removed in the after
 * hook, so it lasts only for that one skill.
 */
using battlelogic.handler;

namespace battlelogic.effect {
	public class ChangeOnSelfDeBuff : HeroEffect, BeforePerformSkill, AfterPerformSkill	{
        private int valueType;
        private int changeFixed;
        private int changePercent;
        private bool changed;

        public ChangeOnSelfDeBuff(int valueType, int changeFixed, int changePercent) {
            this.valueType = valueType;
            this.changeFixed = changeFixed;
            this.changePercent = changePercent;
        }

        public override void attach(Army releaser, Army target) {
            target.regisHandler<BeforePerformSkill>(this);
            target.regisHandler<AfterPerformSkill>(this);
        }

        /// <summary>
        /// Only unregisters the handlers. A bonus still applied at this point is removed only by
        /// afterPerform.
        /// </summary>
        public override void detach(Army target)
        {
            target.unregisHandler<BeforePerformSkill>(this);
            target.unregisHandler<AfterPerformSkill>(this);
        }

        public void beforePerform(Army releaser, Army target, Skill skill)
        {
            // As in the other effects, the changed check keeps two before-calls without
            // an after-call from applying the bonus twice.
            if (!changed && releaser.haveDebuff()) {
                releaser.addFixed(valueType, changeFixed);
                releaser.addPercent(valueType, changePercent);
                changed = true;
            }
        }

        public void afterPerform(Army releaser, Army target, Skill skill,bool baoji)
        {
            if(changed)
            {
                // The same changeFixed and changePercent that were added are subtracted, which
                // returns the releaser's stats to their values before the skill.
                changed = false;
                releaser.addFixed(valueType, -changeFixed);
                releaser.addPercent(valueType, -changePercent);
            }
        }
    }
}
