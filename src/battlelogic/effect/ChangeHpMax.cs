/*
 * Adds a flat HpMax bonus to the target while attached and subtracts the same amount on detach.
 * The Army overloads forward to the AttachTarget ones, so both entry points share one code path.
 */
using battlelogic.handler;
using System.Collections.Generic;
namespace battlelogic.effect
{
    public sealed class ChangeHpMax : HeroEffect
    {
        private int change;
        public ChangeHpMax(int change)
        {
            this.change = change;
        }
        public override void attach(AttachTarget target)
        {
            target.addFixed((int)EffectBonus.HpMax, change);
        }
        public override void detach(AttachTarget target)
        {
            target.addFixed((int)EffectBonus.HpMax, -change);
        }
        public static ChangeHpMax CreateObject(List<int> args)
        {
            return new ChangeHpMax(args[0]);
        }
        public override void attach(Army releaser, Army target)
        {
            attach(target);
        }
        public override void detach(Army target)
        {
            // The cast selects the AttachTarget overload. Without it, this call would resolve to
            // detach(Army) and call itself.
            detach((AttachTarget)target);
        }
    }
}
