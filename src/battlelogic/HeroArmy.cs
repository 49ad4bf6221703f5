/*
 * Builds a hero-backed Army from battle data. The extra bytes of BattleArmyInfo are unmarshalled
 * into a BattleHeroInfo, the static HeroCfg is fetched by typeId, and the overridden getters
 * answer from these two. Stats come from HeroInfo lookups using level, evolve level and addOn, and
 * skills and equips come from the unmarshalled info. addExtraEffects applies the hero's carried
 * buffs and jiban effects to itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using cfg;
using battlelogic.effect;
using battlelogic.handler;

namespace battlelogic
{
    public class HeroArmy : Army
    {
        private readonly HeroCfg heroCfg;
        private readonly battle.msg.BattleHeroInfo heroInfo;

        // 英雄数据模型
        public HeroArmy(battle.msg.BattleArmyInfo info, bool isBackup)
            : base(info, isBackup)
        {
            heroInfo = new battle.msg.BattleHeroInfo();
            heroInfo.unmarshal(info.extra);

            // 初始化静态数据
            this.heroCfg = HeroCfg.Get(info.typeId);

            // Runs last, after heroInfo and heroCfg are set, because the overridden getters in
            // this class read both.
            initBaseValue();
        }

        public override string GetName()
        {
            return HeroInfo.GetName(heroCfg.id, heroInfo.evolveLevel);
        }

        public override int getBingzhong()
        {
            return heroCfg.bingZhongCfgId;
        }

        public override int getBingke()
		{
			return heroCfg.bingKe;
		}

        public override int getCareer()
		{
			return heroCfg.career;
		}

        protected override int getAttackBase()
        {
            return HeroInfo.GetWuli(heroCfg.id, heroInfo.level, heroInfo.evolveLevel, heroInfo.addOn);
        }

        protected override int getZhiliBase()
        {
            return HeroInfo.GetZhili(heroCfg.id, heroInfo.level, heroInfo.evolveLevel, heroInfo.addOn);
        }

        protected override int getHpMaxBase()
        {
            return HeroInfo.GetBingLi(heroCfg.id, heroInfo.level, heroInfo.evolveLevel, heroInfo.addOn);
        }

        protected override List<int> getSkills()
        {
            return heroInfo.skills;
        }

        public override bool getGender()
		{
			return heroCfg.gender;
		}

        protected override Dictionary<int, int> getEquips()
		{
			return heroInfo.equips;
		}

        protected override void addExtraEffects()
        {
            foreach(int bid in heroInfo.buffs) {
                // The hero is passed as its own releaser for each carried buff id.
                addStatus(this, bid, null);
            }
            // 羁绊
            foreach (int jiban in heroInfo.jibans)
            {
                HeroLianXieCfg jcfg = HeroLianXieCfg.Get(jiban);
                
                // HeroLianXieCfg.Get sits outside the try. Inside it, an exception stops the rest
                // of that jiban's effects, is logged, and the loop moves on to the next jiban.
                // These effects are attached once and not stored, so nothing here detaches them.
                try
                {
                    foreach (SkillEffectParams p in jcfg.effects)
                    {
                        HeroEffect e = Singleton<EffectManager>.Instance.GetEffect(p.id, p.args);
                        e.attach(this, this);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError("[battlelogic]jiban " + jiban + " effect error.");
                    Debug.LogError(e);
                }
            }
        }
        public override int getBiaoshi()
        {
            return this.heroCfg.biaoshi;
        }
    }
}
