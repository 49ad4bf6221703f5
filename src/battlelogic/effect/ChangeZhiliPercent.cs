/*
 * Percent form of the Zhili effect. Attach adds change to the Zhili percent bonus and detach
 * subtracts it. The Army overloads forward to the AttachTarget ones.
 */
using battlelogic.handler;
using System.Collections.Generic;
namespace battlelogic.effect
{
    public sealed class ChangeZhiliPercent: HeroEffect
    {
        private int change;

        public ChangeZhiliPercent (int change)
        {
            this.change = change;
        }

        public override void attach (AttachTarget target)
        {
			target.addPercent((int)EffectBonus.Zhili, change);
        }

        public override void detach (AttachTarget target)
        {
			target.addPercent((int)EffectBonus.Zhili, -change);
        }
        
        public override void attach(Army releaser, Army target)
        {
            attach(target);
        }

        public override void detach(Army target)
        {
            // The cast is needed so this resolves to detach(AttachTarget) instead of calling
            // itself.
            detach((AttachTarget)target);
        }

        public static ChangeZhiliPercent CreateObject(List<int> args)
        {
            return new ChangeZhiliPercent(args[0]); 
        }
    }
}
