/*
 * Gives an effect a cooldown. When a subclass calls StartCool, the effect unregisters from its
 * holder, records an end time cd seconds later and registers OnTick with the battle. The first
 * tick at or after that time clears the timer and re-runs the subclass attach. Subclasses must
 * call base.attach so the armies are stored for that re-attach.
 */
namespace battlelogic
{
    namespace effect
    {
        public abstract class EffectWithCD : HeroEffect
        {
            private Army releaser = null;
            private Army target = null;
            protected readonly float cd;

            // <0 means not cooling, >=0 means next cd end time
            private float endTime = -1f;
            protected EffectWithCD(int cd) {
                // The argument is in milliseconds: 2500 becomes 2.5.
                this.cd = cd / 1000f;
            }

            public override void attach(Army releaser, Army army)
            {
                this.releaser = releaser;
                this.target = army;
            }

            protected void StartCool()
            {
                if (target != null)
                {
                    // unregis directly
                    detach(target);
                }
                this.endTime = Battle.time + cd;
                Singleton<Battle>.Instance.AddTicker(OnTick);
            }

            protected bool IsCooling()
            {
                return this.endTime >= 0;
            }

            public override void destroy()
            {
                // Clearing target keeps a tick that is still scheduled from re-attaching the
                // effect.
                target = null;
                Singleton<Battle>.Instance.RemoveTicker(OnTick);
            }

            private void OnTick(float time)
            {
                if (this.endTime < 0)
                {
                    return;
                }
                if (time < this.endTime)
                {
                    return;
                }
                this.endTime = -1;
                if (target != null)
                {
                    attach(releaser, target);
                }
            }
        }
    }
}
