/*
 * When the holder performs a skill, a roll below x adds y Shiqi to the releaser, queues a
 * ShiqiChange message and starts the cooldown. The cooldown length z is passed to EffectWithCD.
 */
using System.Collections.Generic;

using battlelogic.handler;
using battle.msg;

namespace battlelogic.effect {
    public sealed class ChangeShiqiOnAttackWithCD : EffectWithCD, OnPerformSkill {
        int x, y;
        /// <summary>
        /// CreateObject passes the arguments in the order x chance, y amount, z cooldown.
        /// </summary>
        public ChangeShiqiOnAttackWithCD(int x, int y, int z) : base(z) {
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
            // Success needs a roll strictly below x, so a roll equal to x fails.
            if (Battle.rand100() < x) {
                releaser.changeShiqi(y);
                ShiqiChanged msg = new ShiqiChanged();
                msg.id = releaser.Id;
                msg.value = releaser.getShiqi();
                Singleton<Battle>.Instance.addScript((int)InstructionId.ShiqiChange, msg);
                StartCool();
            }
        }

        public static ChangeShiqiOnAttackWithCD CreateObject(List<int> args) {
            return new ChangeShiqiOnAttackWithCD(args[0], args[1], args[2]);
        }
    }
}
