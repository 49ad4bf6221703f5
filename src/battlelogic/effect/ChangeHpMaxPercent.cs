/*
 * Percent counterpart of the flat HpMax effect. Attach adds change to the HpMax percent bonus and
 * detach adds -change. The Army overloads forward to the AttachTarget ones.
 */
using battlelogic.handler;
using System.Collections.Generic;
namespace battlelogic.effect
{
    public sealed class ChangeHpMaxPercent : HeroEffect
    {
        private int change;
        public ChangeHpMaxPercent(int change)
        {
            this.change = change;
        }
        public override void attach(AttachTarget target)
        {
            target.addPercent((int)EffectBonus.HpMax, change);
        }
        public override void detach(AttachTarget target)
        {
            target.addPercent((int)EffectBonus.HpMax, -change);
        }
        public static ChangeHpMaxPercent CreateObject(List<int> args)
        {
            return new ChangeHpMaxPercent(args[0]);
        }
        public override void attach(Army releaser, Army target)
        {
            attach(target);
        }
        public override void detach(Army target)
        {
            // Casting picks detach(AttachTarget). Passing the Army directly would call this method
            // again.
            detach((AttachTarget)target);
        }
    }
}
