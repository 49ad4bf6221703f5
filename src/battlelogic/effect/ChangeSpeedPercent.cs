/*
 * Adds change to the target's Speed percent bonus on attach and removes it on detach. After each,
 * it queues a SpeedChanged message with the resulting Speed value, so listeners see both the
 * change and the restore.
 */
using System.Collections.Generic;

using battle.msg;

namespace battlelogic.effect {
    public sealed class ChangeSpeedPercent : HeroEffect {
        private int	change;

        public ChangeSpeedPercent(int change) {
            this.change = change;
        }

        public override void attach(Army releaser, Army target) {
            target.addPercent((int)EffectBonus.Speed, change);
            SpeedChanged msg = new SpeedChanged();
            msg.id = target.Id;
            // Read after addPercent so the message carries the updated speed rather than the old
            // one.
            msg.speed = target.getValue((int)DamageType.Speed);
            Singleton<Battle>.Instance.addScript((int)InstructionId.SpeedChanged, msg);
        }

        public override void detach(Army target) {
            target.addPercent((int)EffectBonus.Speed, -change);
            SpeedChanged msg = new SpeedChanged();
            msg.id = target.Id;
            msg.speed = target.getValue((int)DamageType.Speed);
            Singleton<Battle>.Instance.addScript((int)InstructionId.SpeedChanged, msg);
        }

        public static ChangeSpeedPercent CreateObject(List<int> args) {
            return new ChangeSpeedPercent(args[0]);
        }
    }
}
