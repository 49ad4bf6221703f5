/*
 * Adds percent to the target's StatusProb percent bonus for as long as the effect is attached.
 * Detach subtracts the same amount, for example +10 on attach and -10 on detach.
 */
using System.Collections.Generic;

namespace battlelogic.effect {
    public sealed class ChangeStatusProb : HeroEffect {
        int percent;

        public ChangeStatusProb(int percent) {
            this.percent = percent;
        }

        public override void attach(Army releaser, Army target) {
            target.addPercent((int)EffectBonus.StatusProb, percent);
        }

        public override void detach(Army target) {
            target.addPercent((int)EffectBonus.StatusProb, -percent);
        }

        public static ChangeStatusProb CreateObject(List<int> args) {
            return new ChangeStatusProb(args[0]);
        }
    }
}
