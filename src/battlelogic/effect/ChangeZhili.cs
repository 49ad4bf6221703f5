/*
 * Adds a flat Zhili bonus to the target while attached and removes it on detach. The Army
 * overloads forward to the AttachTarget ones.
 */
using battlelogic.handler;
using System.Collections.Generic;
namespace battlelogic.effect
{
    public sealed class ChangeZhili: HeroEffect
    {
        private int change;

        public ChangeZhili (int change)
        {
            this.change = change;
        }

        public override void attach (AttachTarget target)
        {
			target.addFixed((int)EffectBonus.Zhili, change);
        }

        public override void detach (AttachTarget target)
        {
			target.addFixed((int)EffectBonus.Zhili, -change);
        }

        public override void attach(Army releaser, Army target)
        {
            attach(target);
        }

        public override void detach(Army target)
        {
            // The cast routes the call to detach(AttachTarget). Without it, overload resolution
            // picks this method again.
            detach((AttachTarget)target);
        }

        public static ChangeZhili CreateObject(List<int> args)
        {
            return new ChangeZhili(args[0]); 
        }
    }
}
