/*
 * Defines the base type for hero effects and a set of concrete effects, each with a static
 * CreateObject that reads its numbers from a positional int list. An effect acts in one of three
 * ways: it changes the target army at once in attach (state flags, immunities, heals), or it
 * registers itself on the target as a handler and reacts to skill events. The cooldown variants
 * also go through EffectWithCD to pause and resume that registration. The damage effects detach
 * themselves after their first hit, so each attach yields one hit. Some effects divide their
 * ratios by 100 and others by 10000, so config values must match the effect.
 */
using battlelogic.handler;

namespace battlelogic
{

    namespace effect
    {

        public abstract class HeroEffect : Attachable
        {
            protected HeroEffect() { }

            /// <summary>
            /// The AttachTarget overloads are no-ops here, and none of the effects below override
            /// them; they act through the Army overloads.
            /// </summary>
            public virtual void attach(AttachTarget target) { }

            public virtual void detach(AttachTarget target) { }

            /// <summary>
            /// releaser is the army that applied the effect and target the army that holds it;
            /// handler-based effects register on target.
            /// </summary>
            public abstract void attach(Army releaser, Army target);

            public abstract void detach(Army target);

            /// <summary>
            /// Effects in this file that keep no ticker leave this empty; EffectWithCD overrides it
            /// to stop its ticker.
            /// </summary>
            public virtual void destroy() { }
        }

        /// <summary>
        /// Reflects part of the damage the holder takes back onto the skill's releaser, with a
        /// chance.
        /// </summary>
        public sealed class Fanji : HeroEffect, AfterBePerformSkill
        {
            private int prob;
            private int factor;

            public Fanji(int prob, int factor) {
                this.prob = prob;
                this.factor = factor;
            }

            public override void attach(Army releaser, Army target)
            {
                target.regisHandler<AfterBePerformSkill>(this);
            }

            public override void detach(Army target)
            {
                target.unregisHandler<AfterBePerformSkill>(this);
            }

            public void afterBePerform(Army releaser, Army target, Skill skill, bool baoji)
            {
                // Skills an army casts on itself are skipped, so an army never reflects onto
                // itself.
                if (releaser == target)
                {
                    return;
                }
                // A zero or positive pending change means the skill did not hurt, so there is
                // nothing to reflect.
                if (target.getHpChange() >= 0)
                {
                    return;
                }
                // Continues only when the roll is below prob.
                if (Battle.rand100() >= prob)
                {
                    return;
                }
                
                // hpChange stays negative, so the releaser loses hp. A pending change of -200 with
                // factor 30 gives -6000/100 = -60, and integer division truncates toward zero, so
                // -7 with factor 30 gives -2.
                int hpChange = target.getHpChange() * factor / 100;

                releaser.changeHp(hpChange);

                {
                    // The message carries the pending change read before commitAndGetHpChange
                    // runs, together with the value that call returns.
                    var msg = new battle.msg.HpChanged();
                    msg.id = releaser.Id;
                    msg.hp = releaser.getHpChange();
                    msg.realHpChange = releaser.commitAndGetHpChange();
                    Singleton<Battle>.Instance.addScript(2, msg);
                }
            }

            /// <summary>
            /// args[0] is prob and args[1] is factor; a list with fewer than two elements throws.
            /// </summary>
            public static Fanji CreateObject(System.Collections.Generic.List<int> args)
            {
                return new Fanji(args[0], args[1]);
            }
        }
        public sealed class HpTimesDamage : HeroEffect, BePerformSkill
        {
            private int times;
            public HpTimesDamage(int times) {
                this.times = times;
            }
            public override void attach(Army releaser, Army target)
            {
                target.regisHandler<BePerformSkill>(this);
            }

            public override void detach(Army target)
            {
                target.unregisHandler<BePerformSkill>(this);
            }

            public void bePerform(Army releaser, Army target, Skill skill, bool baoji)
            {
                // Damage scales with the releaser's current hp: 1500 hp and times 20 deal 300.
                int value = releaser.getHp() * times / 100;
                target.changeHp(-value);
                // Unregistering after the first hit makes the damage one-shot per attach.
                detach(target);
            }

            public static HpTimesDamage CreateObject(System.Collections.Generic.List<int> args)
            {
                return new HpTimesDamage(args[0]);
            }
        }

        /// <summary>
        /// Sets a state flag on the holder for as long as the effect is attached. The two
        /// ImmuneShiqi classes below do the same with other flag indexes.
        /// </summary>
        public sealed class ImmuneDebuff : HeroEffect
        {

            public ImmuneDebuff()
            {

            }


            public override void attach(Army releaser, Army target)
            {
                target.setState(3, true);
            }

            public override void detach(Army target)
            {

                target.setState(3, false);

            }

            public static ImmuneDebuff CreateObject(System.Collections.Generic.List<int> args)
            {
                return new ImmuneDebuff();
            }
        }

        public sealed class ImmuneShiqiChange : HeroEffect
        {

            public ImmuneShiqiChange()
            {

            }


            public override void attach(Army releaser, Army target)
            {

                target.setState(0, true);

            }

            public override void detach(Army target)
            {

                target.setState(0, false);

            }

            public static ImmuneShiqiChange CreateObject(System.Collections.Generic.List<int> args)
            {
                return new ImmuneShiqiChange();
            }
        }
        public sealed class ImmuneShiqiReduce : HeroEffect
        {

            public ImmuneShiqiReduce()
            {

            }


            public override void attach(Army releaser, Army target)
            {

                target.setState(1, true);

            }

            public override void detach(Army target)
            {

                target.setState(1, false);

            }

            public static ImmuneShiqiReduce CreateObject(System.Collections.Generic.List<int> args)
            {
                return new ImmuneShiqiReduce();
            }
        }
        public sealed class ImmuneSingleStatus : HeroEffect
        {
            public int statusId;
            public ImmuneSingleStatus(int statusId)
            {
                this.statusId = statusId;
            }


            public override void attach(Army releaser, Army target)
            {

                // Only the single status id from args[0] is affected. Detach removes the id the
                // public field holds at that moment, so it must not change while the effect is
                // attached.
                target.addImmuneStatus(statusId);


            }

            public override void detach(Army target)
            {

                target.removeImmuneStatus(statusId);


            }

            public static ImmuneSingleStatus CreateObject(System.Collections.Generic.List<int> args)
            {
                return new ImmuneSingleStatus(args[0]);
            }
        }

        public sealed class NoBeBaojiOnLowHp : HeroEffect, CanBaoji
        {
            int x;
            public NoBeBaojiOnLowHp(int x) {
                this.x = x;
            }
            public override void attach(Army releaser, Army target)
            {
                target.regisHandler<CanBaoji>(this);
            }

            public override void detach(Army target)
            {
                target.unregisHandler<CanBaoji>(this);
            }

            public bool canBaoji(Army releaser, Army target, Skill skill)
            {
                // Allows a crit on the holder only while its hp is strictly above x hundredths of
                // getValue(2). With getValue(2) at 10000 and x at 30, hp 3001 can be crit and hp
                // 3000 cannot.
                return target.getHp() > target.getValue(2) * x / 100;

            }

            public static NoBeBaojiOnLowHp CreateObject(System.Collections.Generic.List<int> args)
            {
                return new NoBeBaojiOnLowHp(args[0]);
            }
        }
        public sealed class NormalAttack : HeroEffect, BePerformSkill
        {

            public NormalAttack()
            {

            }


            public override void attach(Army releaser, Army target)
            {

                target.regisHandler<BePerformSkill>(this);


            }

            public override void detach(Army target)
            {
                target.unregisHandler<BePerformSkill>(this);

            }

            public void bePerform(Army releaser, Army target, Skill skill, bool baoji)
            {
                // Damage comes from Formulas.normalAttack with the crit flag passed through.
                int value = Formulas.normalAttack(releaser, target, baoji);
                target.changeHp(-value);
                detach(target);
            }

            public static NormalAttack CreateObject(System.Collections.Generic.List<int> args)
            {
                return new NormalAttack();
            }
        }
        public sealed class NormalAttackTimes : HeroEffect, BePerformSkill
        {
            private int times;
            public NormalAttackTimes(int times) {
                this.times = times;
            }
            public override void attach(Army releaser, Army target)
            {
                target.regisHandler<BePerformSkill>(this);
            }

            public override void detach(Army target)
            {
                target.unregisHandler<BePerformSkill>(this);
            }

            public void bePerform(Army releaser, Army target, Skill skill, bool baoji)
            {
                // Scales the normal attack in hundredths, multiplying before dividing so small
                // values keep precision: 400 with times 150 gives 600.
                int value = Formulas.normalAttack(releaser, target, baoji) * times / 100;
                target.changeHp(-value);
                detach(target);
            }

            public static NormalAttackTimes CreateObject(System.Collections.Generic.List<int> args)
            {
                return new NormalAttackTimes(args[0]);
            }
        }
      
        public sealed class RandomAttack : HeroEffect, BePerformSkill
        {
            private int min;
            private int max;
            public RandomAttack(int min, int max) {
                // min equal to max is allowed and gives a fixed amount. Only a reversed range is
                // rejected, and this happens at creation, not at use.
                if (min > max) {
                    throw new System.Exception("[effect]RandomAttack min large than max");
                }
                this.min = min;
                this.max = max;

            }
            public override void attach(Army releaser, Army target)
            {
                target.regisHandler<BePerformSkill>(this);
            }

            public override void detach(Army target)
            {
                target.unregisHandler<BePerformSkill>(this);
            }

            public void bePerform(Army releaser, Army target, Skill skill, bool baoji)
            {
                // The amount ignores both armies' stats and the crit flag; it comes from
                // Battle.randRange alone.
                var realValue = Battle.randRange(min, max);

                target.changeHp(-realValue);
                detach(target);
            }

            public static RandomAttack CreateObject(System.Collections.Generic.List<int> args)
            {
                return new RandomAttack(args[0], args[1]);
            }
        }

        public sealed class RecoverHp : HeroEffect
        {
            int baseValue;
            int factor;
            public RecoverHp(int baseValue, int factor) {
                this.baseValue = baseValue;
                this.factor = factor;
            }
            public override void attach(Army releaser, Army target)
            {
                
                // Heals once, at attach. The base is baseValue plus factor hundredths of both
                // armies' getValue(1). A bonus in ten-thousandths then comes from the releaser's
                // percent 13 and the target's percent 14, plus their fixed parts. Example: base
                // 100, values 200 and 300 and factor 40 give 300; percents 1000 and 500 add 45, so
                // the heal is 345 with no fixed part.
                int value = baseValue + (releaser.getValue(1) + target.getValue(1)) * factor / 100;
                int pr = value * (releaser.getPercent(13) + target.getPercent(14)) / 10000 + (releaser.getFixed(13) + target.getFixed(14));
                target.changeHp(value + pr);
            }

            /// <summary>
            /// Nothing to undo: the heal is a one-time change, so detaching never takes hp back,
            /// and each new attach heals again.
            /// </summary>
            public override void detach(Army target)
            {
            }
            public static RecoverHp CreateObject(System.Collections.Generic.List<int> args)
            {
                return new RecoverHp(args[0], args[1]);
            }
        }


     
        public sealed class RecoverHpPercent : HeroEffect
        {
            int percent;
            public RecoverHpPercent(int percent) {
                this.percent = percent;
            }
            public override void attach(Army releaser, Army target)
            {
                // Heals in ten-thousandths of the target's getValue(2): 8000 with percent 500
                // gives 400.
                int value = target.getValue(2) * percent / 10000;
                target.changeHp(value);
            }

            public override void detach(Army target)
            {
            }

            public static RecoverHpPercent CreateObject(System.Collections.Generic.List<int> args)
            {
                return new RecoverHpPercent(args[0]);
            }
        }

        public sealed class RecoverOnBaojiWithCD : EffectWithCD, AfterPerformSkill
        {
            int x;
            /// <summary>
            /// x is the heal in ten-thousandths of getValue(2), and y is the cooldown in
            /// milliseconds, passed to EffectWithCD.
            /// </summary>
            public RecoverOnBaojiWithCD(int x, int y) : base(y) {
                this.x = x;
            }
            public override void attach(Army releaser, Army target)
            {
                // base.attach must run so that StartCool and the cooldown tick know which army to
                // detach from and re-attach to.
                base.attach(releaser, target);

                target.regisHandler<AfterPerformSkill>(this);

            }

            public override void detach(Army target)
            {
                target.unregisHandler<AfterPerformSkill>(this);

            }

            public void afterPerform(Army releaser, Army target, Skill skill, bool baoji)
            {
                // Heals the releaser after its own crit, but only while it is alive. The cooldown
                // starts only when the heal happened.
                if (baoji && !releaser.isDead())
                {
                    int value = releaser.getValue(2) * x / 10000;
                    releaser.changeHp(value);

                    var msg = new battle.msg.HpChanged();
                    msg.id = releaser.Id;
                    msg.hp = releaser.getHpChange();
                    msg.realHpChange = releaser.commitAndGetHpChange();
                    Singleton<Battle>.Instance.addScript(2, msg);
                    // StartCool unregisters this handler until the cooldown ends, so further crits
                    // in that window heal nothing.
                    StartCool();
                }

            }

            public static RecoverOnBaojiWithCD CreateObject(System.Collections.Generic.List<int> args)
            {
                return new RecoverOnBaojiWithCD(args[0], args[1]);
            }
        }
        public sealed class RecoverOnBeBaojiWithCD : EffectWithCD, AfterBePerformSkill
        {
            int x;
            public RecoverOnBeBaojiWithCD(int x, int y) : base(y) {
                this.x = x;
            }
            public override void attach(Army releaser, Army target)
            {
                base.attach(releaser, target);
                target.regisHandler<AfterBePerformSkill>(this);

            }

            public override void detach(Army target)
            {
                target.unregisHandler<AfterBePerformSkill>(this);

            }

            public void afterBePerform(Army releaser, Army target, Skill skill, bool baoji)
            {
                // Heals the holder that was crit, and only while it is still alive; the cooldown
                // starts only after a heal.
                if (baoji && !target.isDead())
                {
                    int value = target.getValue(2) * x / 10000;
                    target.changeHp(value);

                    var msg = new battle.msg.HpChanged();
                    msg.id = target.Id;
                    msg.hp = target.getHpChange();
                    msg.realHpChange = target.commitAndGetHpChange();
                    Singleton<Battle>.Instance.addScript(2, msg);
                    StartCool();
                }

            }

            public static RecoverOnBeBaojiWithCD CreateObject(System.Collections.Generic.List<int> args)
            {
                return new RecoverOnBeBaojiWithCD(args[0], args[1]);
            }
        }
        public sealed class RecoverOnDodgeWithCD : EffectWithCD, OnSelfDodge
        {
            int x;
            public RecoverOnDodgeWithCD(int x, int y) : base(y) {
                this.x = x;
            }
            public override void attach(Army releaser, Army target)
            {
                base.attach(releaser, target);
                target.regisHandler<OnSelfDodge>(this);

            }

            public override void detach(Army target)
            {
                target.unregisHandler<OnSelfDodge>(this);

            }

            public void onSelfDodge(Army releaser, Army target, Skill skill)
            {
               
                    // Unlike the crit variants there is no alive check here, and the cooldown
                    // starts on every dodge this handler receives.
                    int value = target.getValue(2) * x / 10000;

                    target.changeHp(value);

                    var msg = new battle.msg.HpChanged();
                    msg.id = target.Id;
                    msg.hp = target.getHpChange();
                    msg.realHpChange = target.commitAndGetHpChange();
                    Singleton<Battle>.Instance.addScript(2, msg);
                
                StartCool();
            }

            public static RecoverOnDodgeWithCD CreateObject(System.Collections.Generic.List<int> args)
            {
                return new RecoverOnDodgeWithCD(args[0], args[1]);
            }
        }
    }
}
