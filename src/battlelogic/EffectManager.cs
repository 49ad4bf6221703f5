/*
 * Turns numeric effect ids from configuration into freshly built HeroEffect objects. init first
 * fills a local table from class name to factory method through RegisEffects. It then walks every
 * BattleEffectCfg row and stores the factory matching that row's className in the shared effects
 * table, under the row's id. GetEffect looks up that table and calls the factory with the argument
 * list for one use. init must run before any GetEffect call, and it throws on any row whose class
 * name has no registered factory.
 */
using battlelogic.handler;
using System;
using System.Collections.Generic;

namespace battlelogic
{
    namespace effect
    {
        public sealed class EffectManager : Singleton<EffectManager>
        {

            /// <summary>
            /// Factory signature shared by all effects: it receives the raw integer arguments for
            /// one use and returns an effect. Each CreateObject in HeroEffect.cs reads its
            /// arguments by position, so a list shorter than that factory expects throws
            /// ArgumentOutOfRangeException.
            /// </summary>
            public delegate HeroEffect EffectMaker(List<int> args);
            /// <summary>
            /// Id-to-factory table, filled only by init. Several config ids may name the same
            /// class, and then share one factory that gets different args at use time.
            /// </summary>
            public Dictionary<int, EffectMaker> effects = new Dictionary<int, EffectMaker>();

            /// <summary>
            /// Meant to run once: effects is never cleared, so a second call would pass ids already
            /// present to Dictionary.Add, which throws ArgumentException.
            /// </summary>
            public void init()
            {
                // make name->func mapping
                Dictionary<string, EffectMaker> effectMakers = new Dictionary<string, EffectMaker>();
                // The name table must be complete before the config loop, because each row is
                // resolved against it right away.
                RegisEffects(effectMakers);

                // read config to build id->func mapping
                foreach (var battleEffect in cfg.BattleEffectCfg.GetAll().Values)
                {
                    EffectMaker tmp = null;
                    // Lookup is by exact, case-sensitive class name, as produced by
                    // typeof(...).Name without a namespace; a row naming fanji instead of Fanji
                    // fails here.
                    if (!effectMakers.TryGetValue(battleEffect.className, out tmp))
                    {
                        // Throwing here stops init partway, and effects keeps only the rows
                        // processed before the bad one.
                        throw new Exception("[effect]unknown effect name " + battleEffect.className);
                    }
                    // Add, not the indexer, so two config rows with the same id throw instead of
                    // silently replacing each other.
                    effects.Add(battleEffect.id, tmp);
                }
            }

            public HeroEffect GetEffect(int id, List<int> args)
            {
                // An id that init never loaded makes the indexer throw KeyNotFoundException; there
                // is no fallback effect.
                var effect = effects[id];
                // Each call runs the factory again. The factories in HeroEffect.cs return a new
                // instance every time, so an effect's fields, such as cooldown timers and stored
                // armies, belong to that one use.
                return effect(args);
            }


            /// <summary>
            /// Keys come from typeof(...).Name, so renaming a class changes its key, and the
            /// className in the config must be changed to match.
            /// </summary>
            private void RegisEffects(Dictionary<string, EffectMaker> effectMakers)
            {
                // Each CreateObject returns its own concrete type. The assignment still compiles
                // because a method group converts to a delegate whose return type is a base class
                // of the method's return type.
                effectMakers[typeof(AddBuffTimePercent).Name] = AddBuffTimePercent.CreateObject;
                effectMakers[typeof(AddDamagePercentOnHigherHp).Name] = AddDamagePercentOnHigherHp.CreateObject;
                effectMakers[typeof(AddDamagePercentOnLowerHp).Name] = AddDamagePercentOnLowerHp.CreateObject;
                effectMakers[typeof(AddDebuffTimePercent).Name] = AddDebuffTimePercent.CreateObject;
                effectMakers[typeof(AddHit).Name] = AddHit.CreateObject;
                effectMakers[typeof(AddStatus).Name] = AddStatus.CreateObject;
                effectMakers[typeof(AddStatusTimePercent).Name] = AddStatusTimePercent.CreateObject;
                effectMakers[typeof(AttackPercentDamage).Name] = AttackPercentDamage.CreateObject;
                effectMakers[typeof(AttackTimesDamage).Name] = AttackTimesDamage.CreateObject;
                effectMakers[typeof(ChangeAtkPercentOnLowHp).Name] = ChangeAtkPercentOnLowHp.CreateObject;
                effectMakers[typeof(ChangeAtkPercentOnSelfDebuff).Name] = ChangeAtkPercentOnSelfDebuff.CreateObject;
                effectMakers[typeof(ChangeAtkPercentWithBuff).Name] = ChangeAtkPercentWithBuff.CreateObject;
                effectMakers[typeof(ChangeAtkPercentWithDebuff).Name] = ChangeAtkPercentWithDebuff.CreateObject;
                effectMakers[typeof(ChangeAttack).Name] = ChangeAttack.CreateObject;
                effectMakers[typeof(ChangeAttackPercent).Name] = ChangeAttackPercent.CreateObject;
                effectMakers[typeof(ChangeAttackRadius).Name] = ChangeAttackRadius.CreateObject;
                effectMakers[typeof(ChangeAttackWithDebuff).Name] = ChangeAttackWithDebuff.CreateObject;
                effectMakers[typeof(ChangeBaoji).Name] = ChangeBaoji.CreateObject;
                effectMakers[typeof(ChangeBaojiOnLowHp).Name] = ChangeBaojiOnLowHp.CreateObject;
                effectMakers[typeof(ChangeBaojiWithBuff).Name] = ChangeBaojiWithBuff.CreateObject;
                effectMakers[typeof(ChangeBaojiWithDebuff).Name] = ChangeBaojiWithDebuff.CreateObject;
                effectMakers[typeof(ChangeBeDamagePercent).Name] = ChangeBeDamagePercent.CreateObject;
                effectMakers[typeof(ChangeBeRecoverHpPercent).Name] = ChangeBeRecoverHpPercent.CreateObject;
                effectMakers[typeof(ChangeBingzhongBeDamagePercent).Name] = ChangeBingzhongBeDamagePercent.CreateObject;
                effectMakers[typeof(ChangeBingzhongDamagePercent).Name] = ChangeBingzhongDamagePercent.CreateObject;
                effectMakers[typeof(ChangeBingZhongFactor).Name] = ChangeBingZhongFactor.CreateObject;
                effectMakers[typeof(ChangeBingzhongPercent).Name] = ChangeBingzhongPercent.CreateObject;
                effectMakers[typeof(ChangeBingzhongPercentOnLowHp).Name] = ChangeBingzhongPercentOnLowHp.CreateObject;
                effectMakers[typeof(ChangeDamagePercent).Name] = ChangeDamagePercent.CreateObject;
                effectMakers[typeof(ChangeDebuffProb).Name] = ChangeDebuffProb.CreateObject;
                effectMakers[typeof(ChangeDodge).Name] = ChangeDodge.CreateObject;
                effectMakers[typeof(ChangeDodgeOnLowHp).Name] = ChangeDodgeOnLowHp.CreateObject;
                effectMakers[typeof(ChangeFixedWithDeBuff).Name] = ChangeFixedWithDeBuff.CreateObject;
                effectMakers[typeof(ChangeHpByZhili).Name] = ChangeHpByZhili.CreateObject;
                effectMakers[typeof(ChangeHpMax).Name] = ChangeHpMax.CreateObject;
                effectMakers[typeof(ChangeHpMaxPercent).Name] = ChangeHpMaxPercent.CreateObject;
                effectMakers[typeof(ChangeHpPercentPeriod).Name] = ChangeHpPercentPeriod.CreateObject;
                effectMakers[typeof(ChangeHpPeriod).Name] = ChangeHpPeriod.CreateObject;
                effectMakers[typeof(ChangeHpPeriodByZhili).Name] = ChangeHpPeriodByZhili.CreateObject;
                effectMakers[typeof(ChangeMainDamagePercent).Name] = ChangeMainDamagePercent.CreateObject;
                effectMakers[typeof(ChangeOtherSexDamagePercent).Name] = ChangeOtherSexDamagePercent.CreateObject;
                effectMakers[typeof(ChangeRecoverHpPercent).Name] = ChangeRecoverHpPercent.CreateObject;
                effectMakers[typeof(ChangeSexDamagePercent).Name] = ChangeSexDamagePercent.CreateObject;
                effectMakers[typeof(ChangeShiqi).Name] = ChangeShiqi.CreateObject;
                effectMakers[typeof(ChangeShiqiOnAttackWithCD).Name] = ChangeShiqiOnAttackWithCD.CreateObject;
                effectMakers[typeof(ChangeSkillCoolCD).Name] = ChangeSkillCoolCD.CreateObject;
                effectMakers[typeof(ChangeSkillCoolCDOnce).Name] = ChangeSkillCoolCDOnce.CreateObject;
                effectMakers[typeof(ChangeSpeedPercent).Name] = ChangeSpeedPercent.CreateObject;
                effectMakers[typeof(ChangeStatusProb).Name] = ChangeStatusProb.CreateObject;
                effectMakers[typeof(ChangeTargetShiqiOnAttackWithCD).Name] = ChangeTargetShiqiOnAttackWithCD.CreateObject;
                effectMakers[typeof(ChangeZhili).Name] = ChangeZhili.CreateObject;
                effectMakers[typeof(ChangeZhiliPercent).Name] = ChangeZhiliPercent.CreateObject;
                effectMakers[typeof(ChangeZhiliPercentOnLowHp).Name] = ChangeZhiliPercentOnLowHp.CreateObject;
                effectMakers[typeof(Fanji).Name] = Fanji.CreateObject;
                effectMakers[typeof(HpTimesDamage).Name] = HpTimesDamage.CreateObject;
                effectMakers[typeof(ImmuneDebuff).Name] = ImmuneDebuff.CreateObject;
                effectMakers[typeof(ImmuneShiqiChange).Name] = ImmuneShiqiChange.CreateObject;
                effectMakers[typeof(ImmuneShiqiReduce).Name] = ImmuneShiqiReduce.CreateObject;
                effectMakers[typeof(ImmuneSingleStatus).Name] = ImmuneSingleStatus.CreateObject;
                effectMakers[typeof(NoBeBaojiOnLowHp).Name] = NoBeBaojiOnLowHp.CreateObject;
                effectMakers[typeof(NormalAttack).Name] = NormalAttack.CreateObject;
                effectMakers[typeof(NormalAttackTimes).Name] = NormalAttackTimes.CreateObject;
                effectMakers[typeof(RandomAttack).Name] = RandomAttack.CreateObject;
                effectMakers[typeof(RecoverHp).Name] = RecoverHp.CreateObject;
                effectMakers[typeof(RecoverOnTargetDead).Name] = RecoverOnTargetDead.CreateObject;
                effectMakers[typeof(RecoverHpPercent).Name] = RecoverHpPercent.CreateObject;
                effectMakers[typeof(RecoverOnBaojiWithCD).Name] = RecoverOnBaojiWithCD.CreateObject;
                effectMakers[typeof(RecoverOnBeBaojiWithCD).Name] = RecoverOnBeBaojiWithCD.CreateObject;
                effectMakers[typeof(RecoverOnDodgeWithCD).Name] = RecoverOnDodgeWithCD.CreateObject;
                effectMakers[typeof(ReduceBeDamagePercentOnHigherHp).Name] = ReduceBeDamagePercentOnHigherHp.CreateObject;
                effectMakers[typeof(ReduceBeDamagePercentOnLowerHp).Name] = ReduceBeDamagePercentOnLowerHp.CreateObject;
                effectMakers[typeof(ReduceDamageOnBeAttack).Name] = ReduceDamageOnBeAttack.CreateObject;
                effectMakers[typeof(ReduceMainDamageOnAlive).Name] = ReduceMainDamageOnAlive.CreateObject;
                effectMakers[typeof(RemoveAllBuff).Name] = RemoveAllBuff.CreateObject;
                effectMakers[typeof(RemoveAllDeBuff).Name] = RemoveAllDeBuff.CreateObject;
                effectMakers[typeof(RemoveRandBuff).Name] = RemoveRandBuff.CreateObject;
                effectMakers[typeof(RemoveRandDebuff).Name] = RemoveRandDebuff.CreateObject;
                effectMakers[typeof(RemoveRandStatus).Name] = RemoveRandStatus.CreateObject;
                effectMakers[typeof(SelfHpAttack).Name] = SelfHpAttack.CreateObject;
                effectMakers[typeof(SuckHp).Name] = SuckHp.CreateObject;
                effectMakers[typeof(SuckHpByZhili).Name] = SuckHpByZhili.CreateObject;
                effectMakers[typeof(SuckOnAttackWithCD).Name] = SuckOnAttackWithCD.CreateObject;
                effectMakers[typeof(UpdateAtkPercentOnHpChange).Name] = UpdateAtkPercentOnHpChange.CreateObject;
                effectMakers[typeof(UpdateBaojiOnHpChange).Name] = UpdateBaojiOnHpChange.CreateObject;
                effectMakers[typeof(UpdateBingzhongPercentOnHpChange).Name] = UpdateBingzhongPercentOnHpChange.CreateObject;
                effectMakers[typeof(UpdateDodgeOnHpChange).Name] = UpdateDodgeOnHpChange.CreateObject;
                effectMakers[typeof(UpdateZhiliPercentOnHpChange).Name] = UpdateZhiliPercentOnHpChange.CreateObject;
                effectMakers[typeof(WuliAttackWithBuff).Name] = WuliAttackWithBuff.CreateObject;
                effectMakers[typeof(WuliAttackWithDebuff).Name] = WuliAttackWithDebuff.CreateObject;
                effectMakers[typeof(WuliDamageOnDodge).Name] = WuliDamageOnDodge.CreateObject;
                effectMakers[typeof(ZhiliDamageOnDodge).Name] = ZhiliDamageOnDodge.CreateObject;
                // A new effect type needs its own line here, or any config row naming it makes
                // init throw. Writing through the indexer means a repeated line replaces the
                // earlier entry.
                effectMakers[typeof(ZhiliTimesDamage).Name] = ZhiliTimesDamage.CreateObject;



            }



        }

    }

}
