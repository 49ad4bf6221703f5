/*
 * Static battle rolls and damage math used by skills. hit and attackBaoji compare a
 * Battle.randNum(10000) draw with a threshold built from army stats, and normalAttack turns both
 * armies' stats into a damage amount of at least 1.
 */
using cfg;
using battlelogic.handler;

namespace battlelogic
{
	public sealed class Formulas
	{
	    public Formulas()
        {
        }

        public static bool hit(Army releaser, Army target)
		{
			int hit = releaser.getValue(19);
			int dodge = target.getValue(4);
			// Example: hit 500 and dodge 1500 give prob 9000, so only draws below 9000 hit; hit
			// above dodge pushes prob past 10000.
			int prob = 10000 + hit - dodge;
            return Battle.randNum(10000) < prob;
		}

        public static bool attackBaoji(Army releaser, Army target, int probAdd)
		{
            int prob = releaser.getValue(5) + probAdd;
            return Battle.randNum(10000) < prob;
		}

        public static int normalAttack(Army releaser, Army target, bool baoji)
		{
            int wuliSelf = releaser.getValue(0);
            int wuliEmemy = target.getValue(0);

            if (wuliSelf < 1)
                wuliSelf = 1;
            if (wuliEmemy < 1)
                wuliEmemy = 1;
            // Stat 0 is clamped to at least 1 so the division never sees zero. The base is capped
            // at self*B and then raised to at least self*C, so the lower bound wins if the two
            // cross.
            double baseHarm = wuliSelf * wuliSelf * Consts.BATTLE_FACTOR_A / wuliEmemy;
            double harmA = wuliSelf * Consts.BATTLE_FACTOR_B;
            double harmB = wuliSelf * Consts.BATTLE_FACTOR_C;
            if (baseHarm > harmA)
                baseHarm = harmA;
            if (baseHarm < harmB)
                baseHarm = harmB;

            double factor1NormalAttack = 1f + (releaser.getPercent(12) - target.getPercent(12)) / 10000f;
            double factor2NormalAttack = 1f + (releaser.getShiqi() - target.getShiqi()) / 200f;
            // The kezhi table is indexed by target bingzhong minus one, so bingzhong ids start at
            // 1. Shiqi 100 against 60 gives factor2 = 1.2.
            double factor3NormalAttack = BingZhongKezhiCfg.Get(releaser.getBingzhong()).kezhi[target.getBingzhong() - 1];
            double harm = baseHarm * factor2NormalAttack * factor1NormalAttack * factor3NormalAttack;
            int harmValue = (int)harm;
            if(harmValue < 1) {
                harmValue = 1;
            }
            return harmValue;
        }
    }
}
