/*
 * Runs a subclass action at a fixed interval. Attach hooks OnTick into the battle ticker and
 * records the start time. Each due tick adds the stat bonus when valueType is not negative, then
 * calls DoChange. A tick that finds the army no longer registered under its Id detaches the
 * effect.
 */
namespace battlelogic.effect {
    //springboot for period special method to extends 
    //时间函数通用接口
	public class ChangePeriod : HeroEffect {
        //数值类型 / 固定   / 百分比 / 周期
        protected readonly int	valueType;
        protected readonly int	changeFixed;
        protected readonly int	changePercent;
        protected readonly int	period		= 0;

        private Army	army;
        private float	startTime	= 0f;
        private int		times		= 0;

        public ChangePeriod(int valueType, int changeFixed, int changePercent, int period) {
            this.valueType		= valueType;
            this.changeFixed	= changeFixed;
            this.changePercent	= changePercent;
            this.period			= period;
        }

        public override void attach(Army releaser, Army target) {
            army		= target;
            Singleton<Battle>.Instance.AddTicker(new Battle.Ticker(OnTick));
            startTime	= Battle.time;
            times		= 1;
        }

        public override void detach(Army target) {
            // A new delegate over the same instance method compares equal to the one added in
            // attach.
            Singleton<Battle>.Instance.RemoveTicker(new Battle.Ticker(OnTick));
            army		= null;
            startTime	= 0f;
            times		= 0;
        }

        protected virtual void DoChange(Army army) { }

        #region private
        private void OnTick(float time) {
            if (army == null) {
                return;
            }
            // Due times are startTime + period, then startTime + 2*period, and so on. With period
            // 3 and start 10, ticks fire at 13, 16 and 19. A late tick still advances times by
            // only one, so missed periods are not made up at once.
            if (time < startTime + times * period) {
                return;
            }

            times++;
            // 效果目标英雄可能已死
            Army realArmy = Singleton<Battle>.Instance.getArmy(army.Id);
            // 如果目标已死，直接除效果并返回
            if (!object.ReferenceEquals(realArmy, army)) {
                detach(army);
                return;
            }

            // The bonus is added again on every due tick, so it grows by one step per period.
            if (valueType >= 0)
            {
                army.addFixed(valueType, changeFixed);
                army.addPercent(valueType, changePercent);
            }
            DoChange(army);
        }
        #endregion
    }
}
