/*
 * One-shot Shiqi change. Attach adds change to the target and queues a ShiqiChange message
 * carrying the resulting total.
 */
using System.Collections.Generic;

using battle.msg;

namespace battlelogic.effect {
    public sealed class ChangeShiqi : HeroEffect {
        int change;

        public ChangeShiqi(int change) {
            this.change = change;
        }

        public override void attach(Army releaser, Army target) {
            target.changeShiqi(change);
            ShiqiChanged msg = new ShiqiChanged();
            msg.id = target.Id;
            msg.value = target.getShiqi();
            Singleton<Battle>.Instance.addScript((int)InstructionId.ShiqiChange, msg);
        }

        /// <summary>
        /// The change is not reverted here, so it stays after the effect ends.
        /// </summary>
        public override void detach(Army target) {
        }

        public static ChangeShiqi CreateObject(List<int> args) {
            return new ChangeShiqi(args[0]);
        }
    }
}
