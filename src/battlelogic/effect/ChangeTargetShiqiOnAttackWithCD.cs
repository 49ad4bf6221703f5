/*
 * Same roll-and-cooldown pattern as the releaser variant, but the Shiqi change lands on the
 * skill's target. A roll below x adds y to that target, queues a ShiqiChange message for it and
 * starts the cooldown of length z.
 */
using System.Collections.Generic;

using battlelogic.handler;
using battle.msg;

namespace battlelogic.effect {
    public sealed class ChangeTargetShiqiOnAttackWithCD : EffectWithCD, OnPerformSkill {
        int x, y;
        public ChangeTargetShiqiOnAttackWithCD(int x, int y, int z) : base(z) {
            this.x = x;
            this.y = y;
        }

        public override void attach(Army releaser, Army target) {
            base.attach(releaser, target);
            target.regisHandler<OnPerformSkill>(this);
        }

        public override void detach(Army target) {
            target.unregisHandler<OnPerformSkill>(this);
        }

        public void perform(Army releaser, Army target, Skill skill, bool baoji) {
            if (Battle.rand100() < x) {
                // target here is the army the skill hits, which need not be the army this handler
                // was registered on.
                target.changeShiqi(y);
                ShiqiChanged msg = new ShiqiChanged();
                msg.id = target.Id;
                msg.value = target.getShiqi();
                Singleton<Battle>.Instance.addScript((int)InstructionId.ShiqiChange, msg);
                StartCool();
            }
        }

        public static ChangeTargetShiqiOnAttackWithCD CreateObject(List<int> args) {
            return new ChangeTargetShiqiOnAttackWithCD(args[0], args[1], args[2]);
        }
    }
}
