/*
 * Periodic HP change scaled by the releaser's Zhili as it was at attach time, not the target's.
 * ChangePeriod drives the ticks, and DoChange applies factor percent of that snapshot.
 */
using System.Collections.Generic;

using battle.msg;

namespace battlelogic.effect
{
    public sealed class ChangeHpPeriodByZhili : ChangePeriod
    {
        private readonly int			factor;
        private int     releaserZhili;

        public ChangeHpPeriodByZhili(int factor): base(-1, 0, 0, 3) {
            this.factor		= factor;
        }

        public static ChangeHpPeriodByZhili CreateObject(List<int> args)
        {
            return new ChangeHpPeriodByZhili(args[0]);
        }

        public override void attach(Army releaser, Army target)
        {
            base.attach(releaser, target);
            // The snapshot is taken after base.attach. Later Zhili changes on the releaser do not
            // alter the per-tick amount.
            releaserZhili = releaser.getValue((int)DamageType.Zhili);
        }

        protected override void DoChange(Army army)
        {
            if (factor != 0)
            {
                // For example, a snapshot of 200 with factor -30 gives -60 per tick. Integer
                // division truncates toward zero.
                army.changeHp(releaserZhili * factor / 100);
                HpChanged msg = new HpChanged();
                msg.id				= army.Id;
                msg.hp				= army.getHpChange();
                msg.realHpChange	= army.commitAndGetHpChange();
				Singleton<Battle>.Instance.addScript((int)InstructionId.HpChanged, msg);
            }
        }
    }
}
