/*
 * Adds change to the target's RecoverHp percent bonus while attached and takes the same amount
 * back on detach, so matched attach and detach calls cancel out.
 */
using battlelogic.handler;
using System.Collections.Generic;
namespace battlelogic.effect
{
    //影响治疗量
    //注意：在结算时减免， 而非计算无减免治疗量
    public sealed class ChangeRecoverHpPercent : HeroEffect
    {
        private int change;
        public ChangeRecoverHpPercent(int change)
        {
            this.change = change;
        }

        // 暂时不考虑本身和目标本身的区别，全以目标为计算
        public override void attach (Army releaser, Army target)
        {
            target.addPercent((int)EffectBonus.RecoverHp, change);
        } 

        public override void detach (Army target)
        {
			// Symmetric with attach. For example, a change of -30 adds 30 back here.
			target.addPercent((int)EffectBonus.RecoverHp, -change);
        }

        public static ChangeRecoverHpPercent CreateObject(List<int> args)
        {
            return new ChangeRecoverHpPercent(args[0]);
        }
    }
}
