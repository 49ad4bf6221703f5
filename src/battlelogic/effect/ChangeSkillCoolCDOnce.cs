/*
 * Adjusts the cool time of the target's active skill once, at attach. Nothing is undone on detach.
 */
using System.Collections.Generic;
using battlelogic.handler;

namespace battlelogic.effect
{
	/// <summary>
	/// 降低技能CD，OnAttach生效
	/// </summary>
	/// CoolTimeOnAttachEffect:change
    public sealed class ChangeSkillCoolCDOnce : HeroEffect
    {
        private readonly int change;

        public ChangeSkillCoolCDOnce (int change)
        {
            this.change = change;
        }

        public static ChangeSkillCoolCDOnce CreateObject(List<int> args)
        {
            return new ChangeSkillCoolCDOnce(args[0]); 
        }

        public override void attach (Army releaser, Army target)
        {
            Army army = target as Army;
            if (army == null) return;
			// An army without an active skill is skipped silently.
			var skill = army.getActiveSkill();
			if (skill == null)return;
			// change is divided by 1000f, so 1500 passes 1.5 and -500 passes -0.5.
			skill.AddCoolTime(change / 1000f, true);
        }

        public override void detach (Army target)
        {
            
        }
    }
}
