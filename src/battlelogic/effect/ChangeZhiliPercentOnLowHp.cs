/*
 * Low-HP effect fixed to Zhili. Below x percent HP, the holder gets changePercent added to its
 * Zhili percent bonus, with no flat part.
 */
using System.Collections.Generic;
using battlelogic.effect;

namespace battlelogic.effect
{
    public sealed class ChangeZhiliPercentOnLowHp : ChangeOnLowHp
    {
        public ChangeZhiliPercentOnLowHp(int x, int changePercent) : base(x,(int)DamageType.Zhili,0, changePercent) {
        }

        public static ChangeZhiliPercentOnLowHp CreateObject(List<int> args)
        {
            return new ChangeZhiliPercentOnLowHp(args[0], args[1]);
        }
    }
}
