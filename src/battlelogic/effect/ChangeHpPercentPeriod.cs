/*
 * Periodic heal or damage proportional to maximum HP, driven by the ChangePeriod ticker every 3
 * time units. Each tick changes HP and queues an HpChanged message.
 */
using battle.msg;
using System.Collections.Generic;

namespace battlelogic.effect
{
    public sealed class ChangeHpPercentPeriod : ChangePeriod
    {
        //一改变值
        //实际使用值: 改变对象Hp上限的 hpChangePercent/10000
        private int hpChangePercent;

        /// <summary>
        /// valueType -1 makes ChangePeriod skip its own stat bonus, so only DoChange acts on each
        /// tick.
        /// </summary>
        public ChangeHpPercentPeriod(int change) : base (-1,0,0,3) {
            hpChangePercent = change;
        }

        public static ChangeHpPercentPeriod CreateObject(List<int> args)
        {
            return new ChangeHpPercentPeriod(args[0]);
        }
        protected override void DoChange(Army army)
        {
            // A zero value skips the tick, so no message is queued. Otherwise HP moves by
            // hpChangePercent*HpMax/10000, truncated toward zero. For example, 500 with HpMax 2000
            // gives 100, and -250 gives -50.
            if (hpChangePercent != 0)
            {
                // x% = hpChangePercent/10000
                army.changeHp((hpChangePercent * army.getValue((int)DamageType.HpMax)) / 10000);
                HpChanged msg = new HpChanged();
                msg.id = army.Id;
                msg.hp = army.getHpChange();
                msg.realHpChange = army.commitAndGetHpChange();
                Singleton<Battle>.Instance.addScript((int)InstructionId.HpChanged, msg);
            }
        }
    }
}
