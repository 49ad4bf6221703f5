using System;
using System.Collections.Generic;

using cfg;
using battlelogic.effect;
using arena.msg;

namespace battlelogic
{
	/// <summary>
	/// Stats are kept per attribute slot: 0 wuli, 1 zhili, 2 bingli.
	/// </summary>
	public class HeroInfo : AttachTarget
	{
		private long id;
		// id
		private int typeId;
		// 类型，外观，名称
		private int level;
		// 等级
		private int exp;
		// 经验
		private int zhanli;
		// 战力
		private int evolveLevel;
		// 突破等级(初始为0)
		private List<int> skills;
		// 技能，主动，被动
		private bool locked;
		// 是否锁定
		private HeroCfg cfg;

		/// <summary>
		/// Slot 3 of baseValue is never written here and stays 0; percentAdd is in 1/10000 units,
		/// as getValue divides by 10000.
		/// </summary>
		private readonly int[] baseValue = new int[4];

		// 基础值，上阵时即为上阵属性
		private readonly int[] fixedAdd = new int[4];

		// 各属性固定加值，通用魂力上阵时相当于固定加值
		private readonly int[] percentAdd = new int[4];
		// 各属性百分比加值

		// 修炼等级
		private int xiuLianLevel;
		// 修炼经验
		private int xiuLianExp;

		// 灵石加成
		private int addOn;

		// 连携id
		private HashSet<int> foreverLianXieIds;
		private HashSet<int> formLianXieIds;

		private List<HeroEquip> heroEquips = new List<HeroEquip>();
		public sealed class HeroEquip
		{
			public int typeId;
			public int level;
		}

		// 服务器发送过来的英雄
		public HeroInfo(hero.msg.Hero hero)
		{
			this.id = hero.heroId;
			this.typeId = hero.typeId;
			this.exp = hero.exp;
			this.level = hero.level;
			this.skills = hero.skills;
			cfg = HeroCfg.Get(typeId);
			// Set through the property so a nonzero evolve level runs UpdateBaseProps and
			// UpdateZhanli; typeId and skills must already be set because both read them. Bonus
			// arrays stay empty until UpdateAllExtraEffects.
			EvolveLevel = hero.evolveLevel;
			this.locked = hero.locked;
			this.xiuLianLevel = hero.xiuLianLevel;
			this.xiuLianExp = hero.xiuLianExp;
			this.addOn = hero.addOn;
		}

		public HeroInfo(friend.msg.Troop troop)
		{
			this.id = troop.heroId;
			this.typeId = troop.heroTypeId;
			this.exp = 0;
			this.level = troop.level;
			this.skills = troop.skills;
			cfg = HeroCfg.Get(typeId);

			// Evolve level stays 0. The stored equipment list is empty, so a hero not found in
			// HeroMgr gets no equipment bonus.
			UpdateAllExtraEffects(null, null);
		}

		// 卡牌
		public HeroInfo(int heroTypeId, int _level, int _evolveLevel)
		{
			// Only type, level and evolve level are set; no stats or zhanli are computed.
			this.typeId = heroTypeId;
			this.level = _level;
			this.evolveLevel = _evolveLevel;
			this.cfg = HeroCfg.Get(typeId);
		}

        public HeroInfo(SReviewOpponentHero msg)
        {
            this.id = msg.heroId;
            this.typeId = msg.heroTypeId;
            this.level = msg.level;
            this.evolveLevel = msg.evolveLevel;
            this.xiuLianLevel = msg.xiuLianLevel;
            this.skills = new List<int>(msg.skills);
            heroEquips = new List<HeroEquip>();
            this.cfg = HeroCfg.Get(typeId);
            this.addOn = msg.addon;
            foreach (var equip in msg.equips)
            {
                var heroEquip = new HeroEquip();
                heroEquip.level = equip.level;
				heroEquip.typeId = equip.typeId;
                heroEquips.Add(heroEquip);
            }
			foreverLianXieIds = new HashSet<int>(msg.foreverJibanIds);
            formLianXieIds = new HashSet<int>(msg.formJibanIds);
            // The equipment and lianxie ids from the message are used when this hero is not one
            // HeroMgr knows.
            UpdateAllExtraEffects(null, null);
        }

		// 虚拟的打bing结果，用于显示
		public HeroInfo(int heroTypeId)
		{
			this.id = 0;
			this.typeId = heroTypeId;
			this.exp = 0;
			this.level = 1;
			this.cfg = HeroCfg.Get(typeId);
			// Level 1, evolve level 0, with the config's default skills.
			this.skills = new List<int>(this.cfg.skills);
			UpdateAllExtraEffects(null, null);
		}
       
        public HashSet<int> ForeverLianXieIds
        {
            get {
                return this.foreverLianXieIds;
            }
        }

        public HashSet<int> FormLianXieIds
        {
            get {
                return this.formLianXieIds;
            }
        }
		public List<HeroEquip> HeroEquips
		{
			get {
				return this.heroEquips;
			}
		}

		public long Id
		{
			get
			{
				return id;
			}
		}
		public bool Locked
		{
			get
			{
				return locked;
			}
			set
			{
				locked = value;
			}
		}
		public int TypeId
		{
			get
			{
				return typeId;
			}
		}

        public int XiuLianExp
        {
            get
            {
                return xiuLianExp; 
            }
            set
            {
                this.xiuLianExp = value;
            }
        }

        public int XiuLianLevel
        {
            get
            {
                return xiuLianLevel;
            }
            set
            {
                this.xiuLianLevel = value;
            }
        }

		public string Name
		{
			get
			{
				return GetNameByEvolveLevel(this.EvolveLevel);
			}
		}

		/// <summary>
		/// Running totals: entry n is the sum of stage amounts 1 to n+1, so GetHunLi adds entry
		/// xiuLianLevel-1 for all finished stages.
		/// </summary>
		private static int[] XIULIAN_EXPS = new int[]{
			Consts.XIULIAN_EXP1, Consts.XIULIAN_EXP1 + Consts.XIULIAN_EXP2, Consts.XIULIAN_EXP1
				+ Consts.XIULIAN_EXP2 + Consts.XIULIAN_EXP3, Consts.XIULIAN_EXP1 + Consts.XIULIAN_EXP2
				+ Consts.XIULIAN_EXP3 + Consts.XIULIAN_EXP4, Consts.XIULIAN_EXP1 + Consts.XIULIAN_EXP2
				+ Consts.XIULIAN_EXP3 + Consts.XIULIAN_EXP4 + Consts.XIULIAN_EXP5
		};

        public string GetNameByEvolveLevel(int evolveLevel)
        {
            string prefix = string.Empty;
            // Evolve levels 1 to 5 get a prefix; any other value, including 0, gives the bare
            // config name.
            if (evolveLevel == 1)
            {
                prefix += Consts.HERO_EVOLVE1_PREFIX;
            }
            else
                if (evolveLevel == 2)
                {
                    prefix += Consts.HERO_EVOLVE2_PREFIX;
                }
                else
                    if (evolveLevel == 3)
                    {
                        prefix += Consts.HERO_EVOLVE3_PREFIX;
                    }
                    else
                        if (evolveLevel == 4)
                        {
                            prefix += Consts.HERO_EVOLVE4_PREFIX;
                        }
						else if (evolveLevel == 5)
						{
							prefix += Consts.HERO_EVOLVE5_PREFIX;
						}
            return prefix + this.Cfg.name;
        }

		public int Exp
		{
			get
			{
				return exp;
			}
		}


		public int ExpMax
		{
			get
			{
				// Exp for the current level, indexed by the config quality.
				return HeroExpCfg.Get(level).exp[cfg.quality];
			}
		}


		public int Bingli
		{
			get
			{
				return GetBingLi(this.TypeId, this.level, this.EvolveLevel, this.addOn);
			}
		}

		public static int GetBingLi(int heroTypeId, int level, int evolveLevel, int addOn)
		{
			HeroCfg cfg = HeroCfg.Get(heroTypeId);
			// addOn scales the initial value in 1/10000 units; growth per level uses the entry for
			// the current evolveLevel, then the loop adds every propertyAddition below it.
			// Example: init 100, addOn 500, growth 10, level 3, evolveLevel 2 with additions 5 and
			// 7: 105 + 20 + 7 + 5 = 137, truncated to int.
			double val = cfg.initBingli * (1 + (double)addOn / 10000.0) + cfg.propertyIncrease[evolveLevel].bingliChange * (level - 1);
			while (evolveLevel > 0)
			{
				val += cfg.propertyAddition[evolveLevel - 1].bingliChange;
				evolveLevel--;
			}
            return (int) val;
		}

        public int Wuli
        {
            get
            {
                return GetWuli(this.TypeId, this.level, this.EvolveLevel, this.addOn);
            }
        }

        public static int GetWuli(int heroTypeId, int level, int evolveLevel, int addOn)
        {
            HeroCfg cfg = HeroCfg.Get(heroTypeId);
            // Same formula as GetBingLi on the wuli columns.
            double val = cfg.initWuli * (1 + (double)addOn / 10000.0) + cfg.propertyIncrease[evolveLevel].wuliChange * (level - 1);
            while (evolveLevel > 0)
            {
                val += cfg.propertyAddition[evolveLevel - 1].wuliChange;
                evolveLevel--;
            }
            return (int)val;
        }

        public int Zhili
        {
            get
            {
                return GetZhili(this.TypeId, this.level, this.EvolveLevel, this.addOn);
            }
        }

        public static int GetZhili(int heroTypeId, int level, int evolveLevel, int addOn)
        {
            HeroCfg cfg = HeroCfg.Get(heroTypeId);
            // Same formula as GetBingLi on the zhili columns.
            double val = cfg.initZhili * (1 + (double)addOn / 10000.0) + cfg.propertyIncrease[evolveLevel].zhiliChange * (level - 1);
            while (evolveLevel > 0)
            {
                val += cfg.propertyAddition[evolveLevel - 1].zhiliChange;
                evolveLevel--;
            }
            return (int)val;
        }
		public int AddOn
		{
			get
			{
				return addOn;
			}
			set
			{
				addOn = value;
			}
		}

        public int BingliMax
        {
            get
            {
                return cfg.finalBingli ;
            }
        }

        public int GetBingliMax(int evolveLevel)
        {
            return BingliMax;
        }

        public int WuliMax
        {
            get
            {
                return cfg.finalWuli;
            }
        }

        public int GetWuliMax(int evolveLevel)
        {
            return this.WuliMax;
        }

        public int ZhiliMax
        {
            get
            {
                return cfg.finalZhili; 
            }
        }

        public int GetZhiliMax(int evolveLevel)
        {
            return this.ZhiliMax;
        }


		public int Zhanli
		{
			get
			{
				return zhanli;
			}
		}
		public int EvolveLevel
		{
			get
			{
				return evolveLevel;
			}
			set
			{
				// Only a changed value refreshes base values and zhanli; fixed and percent bonuses
				// are left as they are.
				if (evolveLevel != value)
				{
					evolveLevel = value;
					this.UpdateBaseProps();
					this.UpdateZhanli();
				}
			}
		}

		public static int GetZhanli(int heroTypeId, int level, int evolveLevel, List<int> skills, int addOn)
		{
			HeroCfg cfg = HeroCfg.Get(heroTypeId);
			int zhanli = 0;
			// Weighted base stats only, with no equipment or effect bonuses, truncated rather than
			// rounded as UpdateZhanli does.
			zhanli += (int)(GetWuli(heroTypeId, level, evolveLevel, addOn) * Consts.ZHANLI_WULI_FACTOR + GetZhili(heroTypeId, level, evolveLevel, addOn) * Consts.ZHANLI_ZHILI_FACTOR + (float)GetBingLi(heroTypeId, level, evolveLevel, addOn) / Consts.ZHANLI_BINGLI_FACTOR);
			float skillZhanliRatio = 0;
			foreach (int skillId in skills)
			{
				SkillCfg skill = HeroMgr.Instance.GetSkillCfg(skillId);
				skillZhanliRatio += (float)skill.zhanliPromote / 10000.0f;
			}

			// Skill promotes add up in 1/10000 units: two skills at 500 turn 1000 into 1.1 × 1000
			// = 1100.
			zhanli = (int)((skillZhanliRatio + 1) * zhanli);
			return zhanli;
		}

		// 装备效果
		private void UpdateEquipEffects()
		{
			// Equip objects are gathered into a set and applied only after every source has been
			// read.
			var equips = new HashSet<Equip>();
			// Heroes HeroMgr knows read their equipment from EquipmentMgr and return with no bonus
			// if it has none; other heroes build Equip objects from heroEquips.
			if (HeroMgr.Instance.GetHero(id) != null)
			{
				var eIds = EquipmentMgr.Instance.GetHeroEquipIds(id);
				if (eIds == null)
				{
					return;
				}
				foreach (var eId in eIds)
				{
					var equip = EquipmentMgr.Instance.GetEquip(eId);
					
					equips.Add(equip);
				}
			}
			else if (heroEquips != null)
			{
				foreach (var heroEquip in heroEquips)
				{
					var equip = new Equip();
					equip.level = heroEquip.level;
					equip.typeId = heroEquip.typeId;
					equips.Add(equip);
				}
			}
			// Bonuses add onto fixedAdd, so the caller must zero it first, as
			// UpdateAllExtraEffects does.
			foreach (var equip in equips)
			{
				fixedAdd[0] += EquipmentMgr.GetWuli(equip.typeId, equip.level);
				fixedAdd[1] += EquipmentMgr.GetZhili(equip.typeId, equip.level);
				fixedAdd[2] += EquipmentMgr.GetBingli(equip.typeId, equip.level);

				EquipmentCfg equipCfg = EquipmentCfg.Get(equip.typeId);
				// The extra effect applies only when its bingzhong matches this hero's.
				if (equipCfg.extraEffect.id > 0 && HeroMgr.Instance.IfBingzhongMatch(cfg.bingZhongCfgId, equipCfg.extraEffectBingzhong))
				{
					// A failing effect is logged and skipped so the remaining equipment still
					// applies.
					try
					{
						var effect = EffectManager.Instance.GetEffect(equipCfg.extraEffect.id, equipCfg.extraEffect.args);
						effect.attach(this);
					}
					catch (Exception e)
					{
						UnityEngine.Debug.LogError("[hero]equip " + equip.id + " extra effect error.");
						UnityEngine.Debug.LogError(e);
					}
				}
				if (equipCfg.specialAttribute.id > 0){
					// A negative specialAttributeNeedHero means any hero; otherwise it must equal
					// the config biaoshi.
					if(equipCfg.specialAttributeNeedHero < 0 || equipCfg.specialAttributeNeedHero == cfg.biaoshi){
						try {
							var effect = EffectManager.Instance.GetEffect(equipCfg.specialAttribute.id, equipCfg.specialAttribute.args);
							effect.attach(this);
						} catch (Exception e){
							UnityEngine.Debug.LogError("[hero]equip " + equip.id + " special effect error.");
							UnityEngine.Debug.LogError(e);
						}
					}
				}
				
			}
		}

		private void UpdateJibanEffects(HashSet<int> heroTypesInForm = null, HashSet<long> heroesInForm = null)
		{
			HashSet<int> lianXieIds = null;
			// Heroes HeroMgr knows get lianxie ids from the formation sets and stop if null comes
			// back; others merge the stored forever and formation ids.
			if (HeroMgr.Instance.GetHero(id) != null)
			{
				lianXieIds = HeroMgr.Instance.GetLianXie(id, heroTypesInForm, heroesInForm);
				if (lianXieIds == null)
				{
					return;
				}
			}
			else
			{
				lianXieIds = new HashSet<int>();
				if (this.foreverLianXieIds != null)
				{
					foreach (var lianXie in this.foreverLianXieIds)
					{
						lianXieIds.Add(lianXie);
					}
				}
				if (this.formLianXieIds != null)
				{
					foreach (var lianXie in this.formLianXieIds)
					{
						lianXieIds.Add(lianXie);
					}
				}

			}

			foreach (var lianXieId in lianXieIds)
			{
				HeroLianXieCfg lianXie = HeroLianXieCfg.Get(lianXieId);
				// An exception skips the rest of that lianxie's effects only; later lianxies still
				// apply.
				try
				{
					foreach (var effect in lianXie.effects)
					{
						var heroEffect = EffectManager.Instance.GetEffect(effect.id, effect.args);
						heroEffect.attach(this);
					}
				}
                catch (Exception e)
                {
                    UnityEngine.Debug.LogError("[hero]jiban " + lianXieId + " effect error.");
                    UnityEngine.Debug.LogError(e);
                }
			}
		}

		/// <summary>
		/// Returns the first skill whose config is a MainHeroSkillCfg, or null.
		/// </summary>
		public MainHeroSkillCfg GetMainSkill()
		{
			foreach (var skill in Skills)
			{
				var skillCfg = HeroMgr.Instance.GetSkillCfg(skill);
				if (skillCfg is MainHeroSkillCfg)
				{
					return skillCfg as MainHeroSkillCfg;
				}
			}

			return null;
		}

		public void UpdateAllExtraEffects(HashSet<int> heroTypesInForm = null, HashSet<long> heroesInForm = null)
		{
			// Order matters: base values first, then both bonus arrays are zeroed so repeated
			// calls don't stack, then equipment and lianxie effects, then zhanli. Passive skill
			// effects attach after UpdateZhanli, so they are not counted in the zhanli set here.
			this.UpdateBaseProps();
			ResetArray(this.fixedAdd);
			ResetArray(this.percentAdd);
			this.UpdateEquipEffects();
			this.UpdateJibanEffects(heroTypesInForm, heroesInForm);
			this.UpdateZhanli();
		
			foreach (var skillId in this.skills)
			{
                PassiveSkillCfg passiveSkillCfg;

                passiveSkillCfg = PassiveSkillCfg.Get(skillId);
                // Skill ids without a PassiveSkillCfg are skipped.
                if (passiveSkillCfg == null)
                {
                    continue;
                }


            
				try
				{
					foreach (var effect in passiveSkillCfg.effectParams)
					{
						var heroEffect = EffectManager.Instance.GetEffect(effect.id, effect.args);
						heroEffect.attach(this);
					}
				}
                catch (Exception e)
                {
                    UnityEngine.Debug.LogError("[hero]skill " + skillId + " effect error.");
                    UnityEngine.Debug.LogError(e);
                }
			}
		}

		private void UpdateBaseProps()
		{
			baseValue[0] = this.Wuli;
			baseValue[1] = this.Zhili;
			baseValue[2] = this.Bingli;
		}

		private void UpdateZhanli()
		{
			// Uses getValue, so attached bonuses count. The weighted sum is rounded, scaled by 1
			// plus summed zhanliPromote/10000, and rounded again: 999.6 becomes 1000, and a 0.05
			// ratio gives 1050.
			double tempZhanli = getValue (0) * Consts.ZHANLI_WULI_FACTOR + getValue (1) * Consts.ZHANLI_ZHILI_FACTOR + getValue (2) / Consts.ZHANLI_BINGLI_FACTOR;
			tempZhanli = (int)(tempZhanli + 0.5);
			double skillZhanliRatio = 0;
			foreach (int skillId in Skills) {
				SkillCfg skill = HeroMgr.Instance.GetSkillCfg(skillId);
				skillZhanliRatio += (double)skill.zhanliPromote / 10000.0;
			}
			tempZhanli = (1+skillZhanliRatio) * tempZhanli;
			zhanli = (int) (tempZhanli + 0.5);
		}

		public HeroCfg Cfg
		{
			get
			{
				return this.cfg;
			}
		}

		public int Level
		{
			get
			{
				return level;
			}
		}

		public int LevelMax
		{
			get
			{
				return Consts.HERO_MAX_LEVEL;
			}
		}

		public int LevelLimit
		{
			get
			{
				// Role level plus a fixed allowance, capped at HERO_MAX_LEVEL.
				int levelLimit = Singleton<RoleMgr>.Instance.Level + Consts.LEVEL_DIFF_BETWEEN_HERO_AND_ROLE;
				if (levelLimit > Consts.HERO_MAX_LEVEL)
				{
					return Consts.HERO_MAX_LEVEL;
				}
				return levelLimit;
			}
		}

		public int NeedExpMax
		{
			get
			{
				int levelLimit = this.LevelLimit;
				int levelTemp = this.level;
				int needExp = 0;
				if (levelTemp == levelLimit)
				{
					return 0;
				}
				// Sums exp for each level from the current one up to LevelLimit-1, minus exp
				// already held. Example: level 5, limit 7, costs 100 and 120, exp 30 gives 190.
				while (levelTemp < levelLimit)
				{
					needExp += HeroExpCfg.Get(levelTemp).exp[this.Cfg.quality];
					levelTemp++;
				}

				return needExp - this.exp;
			}
		}

		public List<int> Skills
		{
			get
			{
				return this.skills;
			}
		}

		public void SetExp(int exp, int level)
		{
			// Only a level change rebuilds bonuses, with no formation sets; heroPropsChanged fires
			// on every call.
			if (this.level != level)
			{
				this.level = level;
				UpdateAllExtraEffects(null, null);
			}
			this.exp = exp;
			if (HeroEvent.heroPropsChanged != null)
			{
				HeroEvent.heroPropsChanged(this);
			}
		}
		public void SetSkills(List<int> newSkills)
		{
			skills = newSkills;
			// Rebuilds bonuses so passive effects and zhanli follow the new list.
			UpdateAllExtraEffects(null, null);
			if (HeroEvent.heroSkillChanged != null)
			{
				HeroEvent.heroSkillChanged(this);
			}
		}

		public bool HaveSameSkill(int skillId)
		{
			SkillCfg skillCfg = HeroMgr.Instance.GetSkillCfg(skillId);
			foreach (int key in skills)
			{
				SkillCfg skill = HeroMgr.Instance.GetSkillCfg(key);
				// Skills count as the same when their config flags match, not their ids;
				// GetSameSkill returns the first such id or -1.
				if (skill.flag == skillCfg.flag)
				{
					return true;
				}
			}
			return false;
		}

		public int GetSameSkill(int skillId)
		{
			SkillCfg skillCfg = HeroMgr.Instance.GetSkillCfg(skillId);
			foreach (int key in skills)
			{
				SkillCfg skill = HeroMgr.Instance.GetSkillCfg(key);
				if (skill.flag == skillCfg.flag)
				{
					return key;
				}
			}
			return -1;
		}


		public bool CanEvolve()
		{
			// Evolving is refused for ids up to EXP_CARD_MAX_ID, for configs that cannot improve,
			// at max evolve level, and below the level HeroMgr requires for the current evolve
			// level.
			if (TypeId <= Consts.EXP_CARD_MAX_ID) {
				return false;
			}
			if (!(this.Cfg.canImprove)) {
				return false;
			}
			if (EvolveLevel >= Consts.HERO_EVOLVE_MAX_LEVEL)
			{
				return false;
			}

            if (level < HeroMgr.Instance.GetEvolveHeroLevel(EvolveLevel))
			{
				return false;
			}
			return true; 
		}

		public bool CanBreak
		{
			get
			{
				// Only heroes outside the formation and with positive baseHunli can be broken.
				return !FormationMgr.Instance.IsHeroInFormation(id) && this.cfg.baseHunli > 0;
			}
		}


		public int GetHunLi()
		{
			// Total is baseHunli plus cultivation exp times a factor picked by quality 4 or other,
			// plus partner baseHunli in forever lianxies and evolve costs, each with its own
			// factor. The last two are doubles rounded once together. Example: xiuLianLevel 2 and
			// exp 50 give 50 + XIULIAN_EXPS[1] before the factor.
			int hunli = 0;
			// 自身魂力
			int xiulianExpSum = this.xiuLianExp;
			if (xiuLianLevel > 0)
			{
				// 不是第一阶段
				xiulianExpSum += XIULIAN_EXPS[xiuLianLevel - 1];
			}
			if (Cfg.quality == 4)
			{
				xiulianExpSum = xiulianExpSum * Consts.HERO_BREAK_XIULIAN_5STAR_FACTOR;
			}
			else
			{
				xiulianExpSum = xiulianExpSum * Consts.HERO_BREAK_XIULIAN_4STAR_FACTOR;
			}

			// 永久连携提供
			double hunliLianxie = 0;
			var foreverLianXies = HeroMgr.Instance.GetForeverLianXie(this.id);
			foreach (var lianXieId in foreverLianXies)
			{
				HeroLianXieCfg lianXie = HeroLianXieCfg.Get(lianXieId);
				var lianXieHeroTypes = new HashSet<int>(lianXie.heroTypeIds);
				// The hero's own type is dropped so only partners count, and the set counts each
				// partner type once.
				lianXieHeroTypes.Remove(this.TypeId);
				foreach (var heroTypeId in lianXieHeroTypes)
				{
					HeroCfg hero = HeroCfg.Get(heroTypeId);
					if (hero.baseHunli > 0)
					{
						hunliLianxie = hunliLianxie + hero.baseHunli;
					}
				}
			}
			hunliLianxie = hunliLianxie * Consts.HERO_BREAK_JIBAN_FACTOR;

			// 进阶提供
			double hunliEvolve = 0;
			if (this.evolveLevel > 0)
			{
				// Adds the evolveCost of every level already reached.
				for (int evolveLevel = 0; evolveLevel < this.evolveLevel; evolveLevel++)
				{
					hunliEvolve = hunliEvolve + Cfg.evolveCost[evolveLevel];
				}
			}
			hunliEvolve = hunliEvolve * Consts.HERO_BREAK_EVOLVE_FACTOR;
			hunli += this.Cfg.baseHunli;
			hunli += xiulianExpSum;
			hunli += (int)(hunliLianxie + hunliEvolve + 0.5);
			return hunli;
		}


		public int EvolveCost()
		{
			// HeroEvolveCfg is keyed by quality + 1 and indexed by the current evolve level.
			return HeroEvolveCfg.Get(this.Cfg.quality + 1).evolveCost[this.EvolveLevel];
		}

		public int getBase(int type)
		{
			return baseValue[type];
		}

		public int getFixed(int type)
		{
			return fixedAdd[type];
		}

		public int getPercent(int type)
		{
			return percentAdd[type];
		}

		public void addFixed(int type, int @add)
		{
			// Slots past the array end are ignored.
			if (type >= fixedAdd.Length)
			{
				return;
			}
			fixedAdd[type] += @add;
		}

		public void addPercent(int type, int percent)
		{
			if (type >= percentAdd.Length)
			{
				return;
			}
			percentAdd[type] += percent;
		}

		public int getValue(int type)
		{
			// Percent is in 1/10000 units with integer truncation: base 1234, percent 1500 and
			// fixed 20 give 1234 × 11500 / 10000 = 1419, plus 20 = 1439.
			return ((baseValue[type] * (10000 + percentAdd[type])) / 10000) + fixedAdd[type];
		}

		public int getValueAdd(int type)
		{
			// The same total minus the base, leaving only the bonus part.
			return ((baseValue[type] * (10000 + percentAdd[type])) / 10000) + fixedAdd[type] - baseValue[type];
		}

		public int getCareer()
		{
			return this.cfg.career;
		}

		private static void ResetArray(int[] array)
		{
			for (int i = 0; i < array.Length; i++)
			{

				array[i] = 0;
			}
		}

		/// <summary>
		/// Static counterpart of GetNameByEvolveLevel, for when only a type id is at hand.
		/// </summary>
		public static string GetName(int heroTypeId, int evolveLevel)
		{
			HeroCfg cfg = HeroCfg.Get(heroTypeId);
			string prefix = string.Empty;
			if (evolveLevel == 1)
			{
				prefix += Consts.HERO_EVOLVE1_PREFIX;
			}
			else if (evolveLevel == 2)
			{
				prefix += Consts.HERO_EVOLVE2_PREFIX;
			}
			else if (evolveLevel == 3)
			{
				prefix += Consts.HERO_EVOLVE3_PREFIX;
			}
			else if (evolveLevel == 4)
			{
				prefix += Consts.HERO_EVOLVE4_PREFIX;
			}
			else if (evolveLevel == 5)
			{
				prefix += Consts.HERO_EVOLVE5_PREFIX;
			}

			return prefix + cfg.name;
		}

	}
}
