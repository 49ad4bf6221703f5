/*
 * Holds the combat state of one battle unit: per-property stat arrays, hp and shiqi, its skills,
 * its attached buffs and its event handlers grouped by handler type. A subclass supplies base
 * numbers, skill ids and equipment. The constructor copies identity from the battle message, and
 * init must run next to build skills, apply equipment and extra effects, and then set hp from the
 * resulting HP_MAX. During battle, Tick advances buffs and skills and fires the normal skill when
 * it is ready. Hp changes pile up in hpChange until commitAndGetHpChange applies them and reports
 * death to the battle, while every buff add or remove queues a script message on Battle.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using cfg;
using battlelogic.effect;
using battlelogic.handler;

namespace battlelogic
{
	/// <summary>
	/// Abstract base of a battle unit that is also an AttachTarget, so effects attach to it with
	/// attach(this, this), as in initSkills and addEquipEffects.
	/// </summary>
	public abstract class Army : AttachTarget
	{
		/// <summary>
		/// Indexes into baseValue, fixedAdd and percentAdd; PROPERTY_MAX_NUM sizes those arrays, so
		/// any new index must stay below it.
		/// </summary>
		public const int WULI = 0;
		public const int ZHILI = 1;
		public const int HP_MAX = 2;
		public const int SPEED = 3;
		public const int DODGE = 4;
		public const int BAOJI = 5;
		public const int DAMAGE_ADD = 6;
		public const int DAMAGE_REDUCE = 7;
		public const int ATTACK_RADIUS = 8;
		public const int STATUS_TIME = 9;
		public const int DEBUFF_TIME = 10;
		public const int BUFF_TIME = 11;
		public const int BINGZHONG_FACTOR = 12;
		public const int RECOVER_HP = 13;
		public const int BE_RECOVER_HP = 14;
		public const int STATUS_PROB = 15;
		public const int DEBUFF_PROB = 16;
		public const int BUFF_PROB = 17;
		public const int SKILL_COOL_CD = 18;
		public const int HIT = 19;
		public const int PROPERTY_MAX_NUM = 20;

		/// <summary>
		/// Indexes into the states flags read by changeShiqi and addStatus; ST_NUM sizes that
		/// array.
		/// </summary>
		public const int ST_IMMUNE_SHIQI_CHANGE = 0;
		public const int ST_IMMUNE_SHIQI_REDUCE = 1;
		public const int ST_IMMUNE_ALL_STATUS = 2;
		public const int ST_IMMUNE_DEBUFF = 3;
		public const int ST_NUM = 4;

		protected int type;
		protected int typeId;
		protected int id;
		protected int posIndex;
		/// <summary>
		/// hp is the committed value, hpChange the pending sum since the last commit, and oldhp the
		/// hp at the last commit, used to report the real change after clamping.
		/// </summary>
		protected int hp;
		protected int oldhp;
		protected int hpChange;
		/// <summary>
		/// Starts at 100 in the constructor; changeShiqi keeps it within 0..Consts.SHIQI_MAX.
		/// </summary>
		protected int shiqi;

		protected Skill normalSkill;
		protected Skill activeskill;

		protected bool auto;

		/// <summary>
		/// Combined by getValue; percentAdd is in units of 1/10000, so 10000 means +100%.
		/// </summary>
		protected int[] baseValue = new int[PROPERTY_MAX_NUM];
		protected int[] fixedAdd = new int[PROPERTY_MAX_NUM];
		protected int[] percentAdd = new int[PROPERTY_MAX_NUM];
		protected bool[] states = new bool[ST_NUM];

		protected Battle battle;

		/// <summary>
		/// Status ids that addStatus refuses whatever their type.
		/// </summary>
		protected HashSet<int> immuneStatus = new HashSet<int>();

		/// <summary>
		/// Keyed by the static type argument used at registration, not the handler object's runtime
		/// type, so getHandlers must be called with the same T.
		/// </summary>
		protected Dictionary<Type, HashSet<Handler>> allHandlers = new Dictionary<Type, HashSet<Handler>>();

		/// <summary>
		/// Attached buffs in attach order; addStatus keeps one per serial by replacing or refusing.
		/// </summary>
		private List<Buff> buffs = new List<Buff>();
		private MainHeroSkill mainHeroSkill;
		/// <summary>
		/// Fraction of HP_MAX the army starts with; 1 means full.
		/// </summary>
		private float initHpPercent = 1f;//武将初始的生命比例
		private bool isBackup;

		/// <summary>
		/// Tick clears this when the army it points to is dead.
		/// </summary>
		public Army normalTarget; //普通攻击的目标
		public abstract string GetName();
		public abstract int getBiaoshi ();
		public abstract int getBingzhong ();
		public abstract int getBingke();
		public abstract int getCareer();
		public abstract bool getGender();
		protected abstract int getAttackBase ();
		protected abstract int getZhiliBase ();
		protected abstract int getHpMaxBase ();

		protected abstract List<int> getSkills();
		protected abstract Dictionary<int, int> getEquips();
		protected abstract void addExtraEffects();

		/// <summary>
		/// Stats, skills and hp are not set here; init is the later step that builds them.
		/// </summary>
		protected Army(battle.msg.BattleArmyInfo info, bool isBackup)
		{
			this.type = info.type;
			this.typeId = info.typeId;
			this.id = info.id;
			this.posIndex = info.posIndex;
			this.auto = info.auto;
			this.shiqi = 100;
			this.battle = Battle.Instance;
			this.isBackup = isBackup;
			this.initHpPercent = info.hpPercent;
		}

		/// <summary>
		/// Skills, equipment and extra effects can add bonuses, so HP_MAX is read only after all
		/// three. Outside demo battles hp starts at ceil(initHpPercent * hpMax), capped at hpMax:
		/// 0.55 of 1001 gives 550.55, rounded up to 551. oldhp is set equal so the first commit
		/// reports only later changes.
		/// </summary>
		public void init()
		{
			initSkills();
			addEquipEffects();
			addExtraEffects();
			int hpMax = getValue(HP_MAX);
			if(Battle.Instance.IsInDemoBattle)
			{
				this.hp = hpMax;
				this.oldhp = this.hp;
			} else {
				this.hp = Mathf.CeilToInt(initHpPercent*hpMax);
				if (this.hp > hpMax)
				{
					this.hp = hpMax;
				}
				this.oldhp = this.hp;
			}
		}

		/// <summary>
		/// Fills the base of seven properties; other indexes keep base 0, so getValue returns only
		/// their fixed bonus.
		/// </summary>
		protected void initBaseValue()
		{
			this.baseValue[WULI] = getAttackBase();
			this.baseValue[ZHILI] = getZhiliBase();
			this.baseValue[SPEED] = getSpeedBase ();
			this.baseValue[HP_MAX] = getHpMaxBase();
			this.baseValue[DODGE] = getDodgeProbBase();
			this.baseValue[BAOJI] = getBaojiProbBase();
			this.baseValue[ATTACK_RADIUS] = getAttackRangeBase();
		}

		/// <summary>
		/// The normal skill always comes from the bingzhong config. Each listed id is then sorted
		/// by config type: passive skills attach their effects at once, an active skill becomes
		/// activeskill (a later one overwrites an earlier), and a main hero skill is kept only for
		/// the main army. A null list leaves just the normal skill.
		/// </summary>
		private void initSkills()
		{
			int normalSkillId = getNormalSkillId();
			normalSkill = new Skill(normalSkillId, this);
			List<int> skillIds = getSkills();
			if(skillIds != null)
			{
				foreach(int skillId in skillIds)
				{
					SkillCfg cfg = HeroMgr.Instance.GetSkillCfg(skillId);
					if(cfg is PassiveSkillCfg)
					{
						foreach(SkillEffectParams effectParams in cfg.effectParams)
						{
							HeroEffect effect = EffectManager.Instance.GetEffect(effectParams.id, effectParams.args);
							effect.attach(this, this);
						}
					} else if(cfg is ActiveSkillCfg)
					{
						this.activeskill = new Skill(cfg.id, this);
					} else if(cfg is MainHeroSkillCfg)
					{
						if(isMain())
						{
							this.mainHeroSkill = new MainHeroSkill(cfg.id, this);
						}
					}
				}
			}
		}

		/// <summary>
		/// Each key is read as quality and each value as level. Extra and special effects attach
		/// only when their id is positive and the bingzhong or biaoshi requirement matches, with a
		/// negative specialAttributeNeedHero matching any. A failure building or attaching one
		/// effect is logged and skipped, so the remaining equipment still applies.
		/// </summary>
		private void addEquipEffects()
		{
			Dictionary<int, int> equips = getEquips();
			if(equips == null)
			{
				return;
			}
			foreach(KeyValuePair<int, int> kvp in equips)
			{
				int quality = kvp.Key;
				int level = kvp.Value;
				//基础属性
				fixedAdd[WULI] += EquipmentMgr.GetWuli(quality, level);
				fixedAdd[ZHILI] += EquipmentMgr.GetZhili (quality, level);
				fixedAdd[HP_MAX] += EquipmentMgr.GetBingli(quality, level);
				//额外属性
				EquipmentCfg cfg = EquipmentCfg.Get(quality);
				if(cfg.extraEffect.id > 0)
				{
					//现在是生成一个effect用于添加相应buff
					if(HeroMgr.Instance.IfBingzhongMatch(getBingzhong(), cfg.extraEffectBingzhong))
					{
						try
						{
							HeroEffect effect = EffectManager.Instance.GetEffect(cfg.extraEffect.id, cfg.extraEffect.args);
							effect.attach(this, this);
						}catch(Exception e)
						{
							UnityEngine.Debug.LogError(e);
						}
					}
				}
				//现在是生成一个effect用于添加特殊属性
				if(cfg.specialAttribute.id>0)
				{
					//检查是否满足特殊属性要求
					if(cfg.specialAttributeNeedHero < 0||cfg.specialAttributeNeedHero==getBiaoshi())
					{
						try
						{
							HeroEffect effect = EffectManager.Instance.GetEffect(cfg.specialAttribute.id, cfg.specialAttribute.args);
							effect.attach(this, this);
						}catch(Exception e)
						{
							UnityEngine.Debug.LogError(e);
						}
					}
				}
			}
		}		
		public bool IsBackup
		{
			get{return this.isBackup;}
		}
		/// <summary>
		/// Does nothing unless initSkills created a main hero skill.
		/// </summary>
		public void PerformMainHeroSkill()
		{
			if(mainHeroSkill != null)
			{
				mainHeroSkill.Perform();
			}
		}

		/// <summary>
		/// Notifies the registered OnBattleStart handlers first, then adds the global cool time to
		/// the active skill, if there is one.
		/// </summary>
		public void onBattleStart()
		{
			if(this.containsHandler<OnBattleStart>())
			{
				List<OnBattleStart> handlers = this.getHandlers<OnBattleStart>();
				foreach(OnBattleStart handler in handlers)
				{
					handler.onBattleStart(this);
				}
			}
			if(this.activeskill != null)
			{
				this.activeskill.AddGlobalCoolTime();
			}
		}


		/// <summary>
		/// Buffs tick before skills, so a buff expiring this frame is detached before the normal
		/// skill can run. A dead target from BattleMgr is dropped, and a targetId of zero or less
		/// means no specific target, so run gets null.
		/// </summary>
		public void Tick(float time)
		{
			TickBuffs(time);
			normalSkill.tick(time);
			if(activeskill != null)
			{
				this.activeskill.tick(time);
			}
			
			if(normalSkill.IsReady())
			{
				Army target = null;
				//检查目标
				int targetId = BattleMgr.Instance.GetTargetEnemy(id);
				if(targetId > 0)
				{
					target = Battle.Instance.getArmy(targetId);
					if(target != null && target.isDead())
					{
						//把唯一目标设为null
						target = null;
					}
				}
				
				//普通攻击没有唯一目标要求
				if(normalTarget != null && normalTarget.isDead())
				{
					normalTarget = null;
				}
				normalSkill.run(target);
			}
		}

		/// <summary>
		/// The index advances only when a buff stays; after a removal the next buff slides into
		/// slot i and is still ticked in this pass. A removed buff is detached, announced to
		/// Battle, then destroyed.
		/// </summary>
		private void TickBuffs(float time)
		{
			for(int i = 0; i < buffs.Count; )
			{
				Buff buff = buffs[i];
				bool removed = buff.Tick(time);
				if(!removed)
				{
					++i;
				}else
				{
					buffs.RemoveAt(i);
					buff.Dettach(this);
					battle.msg.RemoveEffectStatus rs = new battle.msg.RemoveEffectStatus();
					rs.id = id;
					rs.statusId = buff.Id;
					Battle.Instance.addScript(SKILL_COOL_CD, rs);
					
					buff.Destroy();
				}
			}
		}

		public int Id
		{
			get{return id;}
		}

		public int PosIndex
		{
			get{return posIndex;}
		}

		public int getArmyType()
		{
			return type;
		}

		public int getTypeId()
		{
			return typeId;
		}

		public bool isAuto()
		{
			return auto;
		}

		public int getPosIndex()
		{
			return posIndex;
		}

		public int getHp()
		{
			return hp;
		}

		/// <summary>
		/// Only adds to the pending change: two hits of -30 and -20 leave hpChange at -50 while hp
		/// is untouched.
		/// </summary>
		public void changeHp(int change)
		{
			hpChange += change;
		}

		/// <summary>
		/// Replaces the whole pending change, discarding what changeHp accumulated.
		/// </summary>
		public void adjustHpChange(int newChange)
		{
			hpChange = newChange;
		}

		/// <summary>
		/// Returns true only when shiqi actually moved. Change immunity blocks every call, and
		/// reduce immunity blocks only negative changes. At 5, a change of -20 clamps to 0 and
		/// returns true; at 0 the same call returns false.
		/// </summary>
		public bool changeShiqi(int change)
		{
			if(getState(ST_IMMUNE_SHIQI_CHANGE))
			{
				return false;
			}
			if (getState(ST_IMMUNE_SHIQI_REDUCE) && change < 0)
			{
				return false;	
			}
			int prevShiqi = shiqi;
			shiqi += change;
			if(shiqi < 0)
			{
				shiqi = 0;
			}
			if(shiqi > Consts.SHIQI_MAX)
			{
				shiqi = Consts.SHIQI_MAX;
			}
			return prevShiqi != shiqi;
		}

		public int getHpChange()
		{
			return hpChange;
		}

		/// <summary>
		/// Applies the pending change, clears it and clamps hp to 0..current HP_MAX. The result is
		/// the clamped difference from the last commit: hp 100, max 120 and pending +50 give hp 120
		/// and a return of 20. Each commit that leaves hp at 0 calls battle.onArmyDie.
		/// </summary>
		public int commitAndGetHpChange()
		{
			this.hp += hpChange;
			this.hpChange = 0;
			if(hp < 0)
			{
				this.hp = 0;
			}
			int hpMax = getValue(HP_MAX);
			if(this.hp > hpMax)
			{
				this.hp = hpMax;
			}
			int realChange = this.hp - this.oldhp;
			this.oldhp = this.hp;
			
			if(this.hp <= 0)
			{
				this.battle.onArmyDie(this);
			}
			return realChange;
		}

		/// <summary>
		/// Death is read from the battle by id, not from hp here.
		/// </summary>
		public bool isDead()
		{
			return this.battle.IsArmyDead(id);
		}

		public int getShiqi()
		{
			return shiqi;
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

		public void addFixed(int type, int add)
		{
			fixedAdd[type] += add;
		}

		public void addPercent(int type, int percent)
		{
			percentAdd[type] += percent;
		}

		//属性 = base * (1 + percent) + fixed
		public int getValue(int type)
		{
			// Base 200, percent 1500 and fixed 30 give 200*11500/10000 + 30 = 230 + 30 = 260;
			// integer division truncates.
			return baseValue[type] * (10000 + percentAdd[type]) / 10000 + fixedAdd[type];
		}

		public bool getState(int type)
		{
			return states[type];
		}

		public void setState(int type, bool state)
		{
			states[type] = state;
		}

		public bool isAttacker()
		{
			return battle.isAttacker(id);
		}

		public bool isDefender()
		{
			return battle.isDefender(id);
		}

		public Skill getNormalSkill()
		{
			return this.normalSkill;
		}

		/// <summary>
		/// Read from BingZhongCfg for this army's bingzhong, which is also what initSkills uses.
		/// </summary>
		public int getNormalSkillId()
		{
			BingZhongCfg cfg = BingZhongCfg.Get(getBingzhong());
			return cfg.normalSkillId;
		}

		public Skill getActiveSkill()
		{
			return this.activeskill;
		}

		public int getActiveSkillId()
		{
			// -1 stands for no active skill.
			if(activeskill == null)
			{
				return -1;
			}else
			{
				return activeskill.Id;
			}
		}

		//status
		public bool haveStatusOfId(int id)
		{
			// Matches the exact status id, while addStatus compares serials.
			foreach(Buff buff in buffs)
			{
				if(buff.Id == id)
				{
					return true;
				}
			}
			return false;
		}

		public bool haveBuff()
		{
			foreach(Buff buff in buffs)
			{
				if(buff.Type == Buff.BUFF)
				{
					return true;
				}
			}
			return false;
		}

		public bool haveDebuff()
		{
			foreach(Buff buff in  buffs)
			{
				if(buff.Type == Buff.DEBUFF)
				{
					return true;
				}
			}
			return false;
		}

		public bool haveStatus()
		{
			foreach(Buff buff in  buffs)
			{
				// Both STATUS and PC_STATUS types count.
				if(buff.Type == Buff.STATUS || buff.Type == Buff.PC_STATUS)
				{
					return true;
				}
			}
			return false;
		}
		public bool isMain(){
			// initSkills calls this, so the answer at init time decides whether a main hero skill
			// is kept.
			return Singleton<Battle>.Instance.isMainArmy(this);
		}

		//status&buff&debuff
		public bool addStatus(Army releaser, int statusId, List<int> removed = null)
		{
			// Checks run in order: all-status immunity refuses STATUS and PC_STATUS, debuff
			// immunity refuses DEBUFF, then per-id immunity. Only the first buff of the same
			// serial is looked at: if it can be replaced, it is removed, its id appended to
			// removed when a list is given, and the new buff added; otherwise false is returned.
			// The removal message is queued before the add message.
			SkillBuff cfg = SkillBuff.Get(statusId);
			if(getState(ST_IMMUNE_ALL_STATUS))
			{
				if(cfg.type == Buff.STATUS || cfg.type == Buff.PC_STATUS)
				{
					return false;
				}
			}
			if(getState(ST_IMMUNE_DEBUFF) && cfg.type == Buff.DEBUFF)
			{
				return false;
			}
			//是否获得免疫
			if(immuneStatus.Contains(statusId))
			{
				return false;
			}
			// Stays true when no buff of the same serial exists.
			bool add = true;
			Buff removeBuff = null;
			foreach(Buff oldBuff in buffs)
			{
				if(oldBuff.IsTheSameSerial(statusId))
				{
					if(oldBuff.CanReplaceTo(statusId))
					{
						add = true;
						removeBuff = oldBuff;
					} else
					{
						add = false;
					}
					break;
				}
			}
			if(removeBuff != null)
			{
				if(removed != null)
				{
					removed.Add(removeBuff.Id);
				}
				buffs.Remove(removeBuff);
				removeBuff.Dettach(this);
				battle.msg.RemoveEffectStatus rs = new battle.msg.RemoveEffectStatus();
				rs.id = id;
				rs.statusId = removeBuff.Id;
				Battle.Instance.addScript(SKILL_COOL_CD, rs);
				
				removeBuff.Destroy();
				removeBuff = null;
			}
			if(add)
			{
				Buff buff = new Buff(statusId);
				buff.Attach(releaser, this);
				buffs.Add(buff);
				battle.msg.AddEffectStatus atacheddd = new battle.msg.AddEffectStatus();
				atacheddd.id = id;
				atacheddd.statusId = statusId;
				Battle.Instance.addScript(BUFF_PROB, atacheddd);
			}
			return add;
		}

		/// <summary>
		/// Removes only the first buff with this id and returns the id, or -1 when none is
		/// attached.
		/// </summary>
		public int removeStatus(int statusId)
		{
			Buff removeBuff = null;
			foreach(Buff buff in buffs)
			{
				if(buff.Id == statusId)
				{
					removeBuff = buff;
					break;
				}
			}
			if(removeBuff != null)
			{
				buffs.Remove(removeBuff);
				removeBuff.Dettach(this);
				battle.msg.RemoveEffectStatus rs = new battle.msg.RemoveEffectStatus();
				rs.id = id;
				rs.statusId = removeBuff.Id;
				Battle.Instance.addScript(SKILL_COOL_CD, rs);
				
				removeBuff.Destroy();
				removeBuff = null;
				return statusId;
			}
			return -1;
		}

		/// <summary>
		/// Picks only among STATUS buffs; PC_STATUS buffs are no candidates, unlike in
		/// removeAllStatus.
		/// </summary>
		public int removeRandomStatus()
		{
			return removeRandomEffectStatus(Buff.STATUS);
		}

		public int removeRandomBuff()
		{
			return removeRandomEffectStatus(Buff.BUFF);
		}

		public int removeRandomDebuff()
		{
			return removeRandomEffectStatus(Buff.DEBUFF);
		}

		public void removeAllBuff()
		{
			removeAllEffectStatus(Buff.BUFF);
		}

		public void removeAllDeBuff()
		{
			removeAllEffectStatus(Buff.DEBUFF);
		}

		public void removeAllStatus()
		{
			removeAllEffectStatus(Buff.STATUS);
			removeAllEffectStatus(Buff.PC_STATUS);
		}

		/// <summary>
		/// Same in-place removal as TickBuffs: i advances only past buffs of other types.
		/// </summary>
		public void removeAllEffectStatus(int type)
		{
			for(int i = 0; i < buffs.Count; )
			{
				Buff buff = buffs[i];
				if(buff.Type == type)
				{
					buffs.RemoveAt(i);
					buff.Dettach(this);
					battle.msg.RemoveEffectStatus rs = new battle.msg.RemoveEffectStatus();
					rs.id = id;
					rs.statusId = buff.Id;
					Battle.Instance.addScript(SKILL_COOL_CD, rs);
					
					buff.Destroy();
				} else
				{
					i++;
				}
			}
		}

		public int removeRandomEffectStatus(int type)
		{
			//获取所有可移除的状态
			List<Buff> buffs = GetStatusOfType(type);
			if(buffs.Count == 0)
			{
				return -1;
			}
			// Battle.randNum(count) gives the index into the matching buffs; -1 is returned above
			// when none match.
			int index = Battle.randNum(buffs.Count);
			Buff removed = buffs[index];
			//移除此状态
			this.buffs.Remove(removed);
			removed.Dettach(this);
			battle.msg.RemoveEffectStatus rs = new battle.msg.RemoveEffectStatus();
			rs.id = id;
			rs.statusId = removed.Id;
			Battle.Instance.addScript(SKILL_COOL_CD, rs);
			return removed.Id;
		}

		/// <summary>
		/// Returns a new list, so callers can change the army's list while holding it.
		/// </summary>
		private List<Buff> GetStatusOfType(int type)
		{
			List<Buff> buffs = new List<Buff>();
			foreach(Buff buff in this.buffs)
			{
				if(buff.Type == type)
				{
					buffs.Add(buff);
				}
			}
			return buffs;
		}

		public void addImmuneStatus(int statusId)
		{
			// An id added here makes addStatus return false for it.
			immuneStatus.Add(statusId);
		}

		public bool removeImmuneStatus(int statusId)
		{
			return immuneStatus.Remove(statusId);
		}

		//基础属性
		protected int getDodgeProbBase()
		{
			// Base values are read from the bingzhong config on each call.
			BingZhongCfg cfg = BingZhongCfg.Get(getBingzhong());
			return cfg.shanBi;
		}

		protected int getSpeedBase()
		{
			BingZhongCfg cfg = BingZhongCfg.Get(getBingzhong());
			return cfg.speed;
		}

		protected int getBaojiProbBase()
		{
			BingZhongCfg cfg = BingZhongCfg.Get(getBingzhong());
			return cfg.baoJi;
		}

		protected int getAttackRangeBase()
		{
			BingZhongCfg cfg = BingZhongCfg.Get(getBingzhong());
			return cfg.attackRange;
		}

		//事件处理相关
		public void regisHandler<T>(T handler) where T : Handler
		{
			// Handlers are held in a HashSet, so registering the same handler twice keeps one
			// entry.
			Type t = typeof(T);
			HashSet<Handler> handlers;
			if(!allHandlers.TryGetValue(t, out handlers))
			{
				handlers = new HashSet<Handler>();
				allHandlers.Add(t, handlers);
			}
			handlers.Add(handler);
		}

		public bool unregisHandler<T>(T handler) where T : Handler
		{
			// True only if the handler was in the set for T; false when T has no set.
			Type t = typeof(T);
			HashSet<Handler> handlers;
			if(!allHandlers.TryGetValue(t, out handlers))
			{
				return false;
			}
			bool remove = handlers.Remove(handler);
			if(allHandlers.Count == 0)
			{
				allHandlers.Remove(t);
			}
			return remove;
		}

		public List<T> getHandlers<T>() where T : Handler
		{
			// Returns a fresh list, so handlers may register or unregister while callers loop over
			// it; HashSet order is not defined.
			Type t = typeof(T);
			List<T> handlers = new List<T>(1);
			HashSet<Handler> handlerSet = null;
			if(allHandlers.TryGetValue(t, out handlerSet))
			{
				foreach(Handler handler in handlerSet)
				{
					T tHandler = (T) handler;
					handlers.Add(tHandler);
				}
			}
			return handlers;
		}

		public bool containsHandler<T>() where T : Handler
		{
			// False both when T has no set and when its set is empty.
			Type t = typeof(T);
			HashSet<Handler> hs;
			if(!allHandlers.TryGetValue(t, out hs))
			{
				return false;
			}
			return hs.Count > 0;
		}

		public bool equals(object other)
		{
			// Armies are equal when their ids match; hashCode returns the same id.
			if(other is Army)
			{
				return ((Army) other).id == id;
			} else
			{
				return false;
			}
		}

		public int hashCode()
		{
			return this.id;
		}

		public void Destroy()
		{
			// Detaches and destroys every buff without queuing removal messages, then drops the
			// main hero skill and every handler.
			foreach(Buff buff in buffs)
			{
				buff.Dettach(this);
				buff.Destroy();
			}
			buffs.Clear();
			if(mainHeroSkill != null)
			{
				mainHeroSkill.Destroy();
				mainHeroSkill = null;
			}
			allHandlers.Clear();
		}
	}
}
