/*
 * Army backed only by a static NpcCfg looked up by typeId. Name, bingzhong, bingke, career,
 * gender, base stats and nature skills all come straight from the config, with no level or evolve
 * scaling.
 */
using System.Collections.Generic;
using cfg;
using UnityEngine;
using battlelogic.effect;

namespace battlelogic
{
    public sealed class NpcArmy : Army
    {
        private NpcCfg npcCfg;

        public NpcArmy(battle.msg.BattleArmyInfo info, bool isBackup)
            : base(info, isBackup)
		{
            this.npcCfg = NpcCfg.Get(info.typeId);
            // Called after npcCfg is set, because the overridden getters read it.
            initBaseValue();
		}

		public long getNpcId()
		{
			return npcCfg.id;
		}

        public override string GetName()
        {
            return npcCfg.name;
        }

        public override int getBingzhong()
        {
            return npcCfg.bingZhongCfgId;
        }

        public override int getBingke()
		{
			return npcCfg.bingKe;
		}
        public override int getCareer()
        {
            return npcCfg.career;
        }
        public override bool getGender()
		{
			return npcCfg.gender;
		}

        protected override int getAttackBase()
        {
            return npcCfg.wuLi;
        }

        protected override int getZhiliBase()
        {
            return npcCfg.zhiLi;
        }

        protected override int getHpMaxBase()
        {
            return npcCfg.bingLi;
        }

        protected override List<int> getSkills()
        {
            return npcCfg.natureSkills;
        }

        /// <summary>
        /// NPCs have no equips (null) and no extra effects, and getBiaoshi returns -1 rather than a
        /// config value.
        /// </summary>
        protected override Dictionary<int, int> getEquips()
        {
            return null;
        }

        protected override void addExtraEffects()
        {

        }
        public override int getBiaoshi()
        {
            return -1;
        }
    }
}
