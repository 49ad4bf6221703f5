/*
 * Grants a stat bonus while the holder's HP is below a percent threshold and removes it once HP
 * rises back to or above it. The check runs on every HP change through the OnHpChange handler. The
 * changed flag records whether the fixed and percent parts are currently applied, so each is added
 * and removed once per crossing.
 */
using battlelogic.handler;

namespace battlelogic.effect {
    //ChangeOnLowHp:self.hpPercent=hpPercent:percent|valueType:fixed:percent
    public class ChangeOnLowHp : HeroEffect, OnHpChange {
        private readonly int hpPercent;
        private readonly int valueType;
        private readonly int changeFixed;
        private readonly int changePercent;
        private bool changed;

        public ChangeOnLowHp(int hpPercent, int valueType, int changeFixed, int changePercent) {
            this.hpPercent	 = hpPercent;
            this.valueType	 = valueType;
            this.changeFixed   = changeFixed;
            this.changePercent = changePercent;
        }

        public override void attach(Army releaser, Army target) {
            // Nothing is evaluated here. The bonus first appears on the next HP change after
            // attach.
            target.regisHandler<OnHpChange>(this);
        }

        /// <summary>
        /// Detach unregisters and removes the bonus if it is active at that moment.
        /// </summary>
        public override void detach(Army target) {
            target.unregisHandler<OnHpChange>(this);
            if (changed) {
                target.addFixed(valueType, -changeFixed);
                target.addPercent(valueType, -changePercent);
                changed = false;
            }
        }

        public void onChange(Army army) {
            float hp	 = army.getHp();
            float hpMax = army.getValue((int)DamageType.HpMax);
            // The percentage is truncated to an int. For example, hp 290 of HpMax 1000 gives 29,
            // which is below a threshold of 30, while exactly 300 gives 30 and does not qualify.
            int curHpPercent = (int)(hp * 100 / hpMax);

            if (curHpPercent < hpPercent) {
                if (!changed) {
                    army.addFixed(valueType, changeFixed);
                    army.addPercent(valueType, changePercent);
                    changed = true;
                }
            } else {
                if (changed) {
                    army.addFixed(valueType, -changeFixed);
                    army.addPercent(valueType, -changePercent);
                    changed = false;
                }
            }
        }
        
    }
}
