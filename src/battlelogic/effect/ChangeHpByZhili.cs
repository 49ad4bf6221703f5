/*
 * Periodic HP change scaled by the affected army's own Zhili. On each ChangePeriod tick, DoChange
 * applies factor percent of that Zhili as an HP change and queues an HpChanged script message.
 */
using battle.msg;

namespace battlelogic.effect
{
    public sealed class ChangeHpByZhili : ChangePeriod
    {
        private int factor;
        public ChangeHpByZhili(int factor): base(-1,0,0,3) {
            this.factor = factor;
        }
        protected override void DoChange(Army army)
        {
            // Zhili is read fresh on every tick, not at attach, and integer math is used. For
            // example, Zhili 300 with factor 50 gives 150.
            int change = army.getValue((int)DamageType.Zhili) * factor / 100;
            army.changeHp(change);
            HpChanged msg = new HpChanged();
            msg.id = army.Id;
            msg.hp = army.getHpChange();
            msg.realHpChange = army.commitAndGetHpChange();
            Singleton<Battle>.Instance.addScript((int)InstructionId.HpChanged, msg);
        }
        public static ChangeHpByZhili CreateObject(System.Collections.Generic.List<int> args)
        {
            return new ChangeHpByZhili(args[0]);
        }
    }
}
