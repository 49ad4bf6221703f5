/*
 * Fixed-amount HP change repeated on each ChangePeriod tick, with period 3 and no stat bonus
 * because valueType is -1. Each change is reported as an HpChanged script message.
 */
using System.Collections.Generic;

using battle.msg;

namespace battlelogic.effect
{
    public sealed class ChangeHpPeriod : ChangePeriod
    {
        //一改变值
        private readonly int hpChange;

        public ChangeHpPeriod(int change): base(-1,0,0,3) {
            hpChange = change;
        }

        public static ChangeHpPeriod CreateObject(List<int> args)
        {
            return new ChangeHpPeriod(args[0]);
        }
        protected override void DoChange(Army army)
        {
            // A zero amount does nothing, so no empty HpChanged message is queued.
            if (hpChange != 0)
            {
                army.changeHp(hpChange);
                HpChanged msg = new HpChanged();
                msg.id = army.Id;
                msg.hp = army.getHpChange();
                msg.realHpChange = army.commitAndGetHpChange();
                Singleton<Battle>.Instance.addScript((int)InstructionId.HpChanged, msg);
            }
        }
    }
}
