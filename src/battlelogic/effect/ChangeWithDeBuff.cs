/*
 * Same pattern as the buff variant, keyed on debuffs. When the skill's target has a debuff, the
 * releaser gets a fixed and percent bonus on valueType for that skill only, added before it and
 * removed after.
 */
using battlelogic.handler;

namespace battlelogic.effect
{
    public class ChangeWithDeBuff : HeroEffect, BeforePerformSkill, AfterPerformSkill
    {
        private int valueType;
        private int changeFixed;
        private int changePercent;
        private bool changed;

        public ChangeWithDeBuff(int valueType, int changeFixed, int changePercent)
        {
            this.valueType = valueType;
            this.changeFixed = changeFixed;
            this.changePercent = changePercent;
        }

        public override void attach(Army releaser, Army target)
        {
            target.regisHandler<BeforePerformSkill>(this);
            target.regisHandler<AfterPerformSkill>(this);
        }

        public override void detach(Army target)
        {
            target.unregisHandler<BeforePerformSkill>(this);
            target.unregisHandler<AfterPerformSkill>(this);
        }

        public void beforePerform(Army releaser, Army target, Skill skill)
        {
            // Checked per skill. A skill on a debuffed target gets the bonus, and a following
            // skill on a target without debuffs does not.
            if (target.haveDebuff() && !changed)
            {
                changed = true;
                releaser.addFixed(valueType, changeFixed);
                releaser.addPercent(valueType, changePercent);
            }
        }

        public void afterPerform(Army releaser, Army target, Skill skill,bool baoji)
        {
            // Depends only on changed, not on whether the target still has a debuff after the
            // skill.
            if(changed)
            {
                changed = false;
                releaser.addFixed(valueType, -changeFixed);
                releaser.addPercent(valueType, -changePercent);
            }
        }
    }
}
