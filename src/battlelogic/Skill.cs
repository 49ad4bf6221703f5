/*
 * Runs one active skill for one army and tracks its cooldown. run picks targets by targetType,
 * then orders and trims them by targetSelect, target bingzhong and targetSize, and applies
 * temporary before-effects. It hands the list to perform, which rolls hit and crit per target,
 * attaches effects, runs the releaser's and target's handler lists in a fixed order, scales and
 * commits HP changes, and adds buffs. Each stage posts scripts to Battle, plus one RunSkillInfo
 * record. Afterwards run starts the cooldown, and tick ends it once the time passes and, for
 * normal skills, the army has stopped moving.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using cfg;
using battlelogic.handler;
using battlelogic.effect;
using battle.msg;

namespace battlelogic
{
	public class Skill
	{
		protected ActiveSkillCfg skillCfg;
        protected Army army;
        /// <summary>
        /// Absolute battle time at which the cooldown ends; zero or below means ready.
        /// </summary>
        private float endCoolTime = -1;
        /// <summary>
        /// Length of the cooldown that started the current cycle. Extensions leave it unchanged, so
        /// SkillCoolBegin can report how far into that cycle the army is.
        /// </summary>
        private float lastCoolTotal = -1f; // 上次加的冷却时间能，用于推送用

        /// <summary>
        /// Reused between casts: run fills it only when empty and clears it at the end, so armies
        /// already put in through getTargets are used instead of a fresh selection.
        /// </summary>
        private readonly BetterList<Army> targets = new BetterList<Army>();

        public Skill(int id, Army army)
		{
            skillCfg = ActiveSkillCfg.Get(id);
            this.army = army;
		}

		public int Id
		{
			get
			{
				return skillCfg.id;
			}
		}

        public Army getReleaser()
        {
            return this.army;
        }

        public ActiveSkillCfg getSkillCfg()
        {
            return this.skillCfg;
        }

        public float getCoolCD()
        {
            // cd is in milliseconds. Non-normal skills scale it with stat 18 in integer math: cd
            // 10000, percent -20 and fixed 500 give 10000 - 2000 + 500 = 8500, returned as 8.5
            // seconds.
            int cd = skillCfg.cd;
            if (!isNormalSkill())
            {
                cd += cd * army.getPercent(18) / 100 + army.getFixed(18);
            }
            return cd / 1000f;
        }

        public BetterList<Army> getTargets()
        {
            return this.targets;
        }
        
        public List<int> getEnemiesInRange()
        {
            // A negative range falls back to every enemy id; otherwise BattleMgr filters by
            // distance from this army.
            return getSkillRange() >= 0 ?
                BattleMgr.Instance.GetEnemyListInRange(army.Id, getSkillRange()) :
                Battle.Instance.getAllEnemyIds(army);
        }

        public List<int> getFriendsInRange()
        {
            return getSkillRange() >= 0 ?
                BattleMgr.Instance.GetFriendListInRange(army.Id, getSkillRange()) :
                Battle.Instance.getAllFriendIds(army);
        }

        public float getSkillRange()
        {
            // A negative config range means unlimited and returns 1e6. Otherwise the config range
            // is in tenths: attackRange 30 on the normal skill with AttackDistance 5 gives 3.0 +
            // 0.5 = 3.5.
            if (skillCfg.attackRange < 0)
            {
                return 1e+6f;
            }
            float res = skillCfg.attackRange / 10.0f;
            if (skillCfg.id == army.getNormalSkillId())
            {
                res += army.getValue((int)PropName.AttackDistance) / 10.0f;
            }
            return res;    
        }

        public bool isNormalSkill()
        {
            return army.getNormalSkillId() == skillCfg.id;
        }

        /// <summary>
        /// Target bingzhong 5 matches any army; otherwise HeroMgr compares the army's BingZhongCfg
        /// category with the configured one. In run this only orders targets and does not exclude
        /// them.
        /// </summary>
        public bool isMatchTargetBingzhong(Army army)
        {
            if (skillCfg.targetBingZhong == 5)
            {
                return true;
            }
            BingZhongCfg bzCfg = BingZhongCfg.Get(army.getBingzhong());
            return Singleton<HeroMgr>.Instance.IfBingzhongMatch(bzCfg.bingZhong, skillCfg.targetBingZhong);
        }

		public void tick(float time)
		{
            if(endCoolTime <= 0)
            {
                return;
            }
            if(endCoolTime > 0 && time < endCoolTime)
            {
                // 时间没到，跳过
                return;
            }
            // A finished cooldown of the normal skill stays pending while the army moves, so
            // IsReady keeps returning false until it stops.
            if(isNormalSkill() && BattleMgr.Instance.IsMoving(army.Id))
            {
                // 还在移动，等下再
                return;
            }
            // Only non-normal skills of non-backup armies on the local side announce the end, but
            // the cooldown is cleared for every army.
            if(endCoolTime > 0 && !isNormalSkill() && army.isAttacker() == Battle.Instance.SelfIsAttacker && !army.IsBackup)
            {
                // 已经就绪
                battle.msg.SkillCoolEnd end = new battle.msg.SkillCoolEnd();
                end.armyId = army.Id;
                Battle.Instance.addScript((int)ScriptType.SkillCoolEnd, end);
            }
            endCoolTime = -1;
		}

        /// <summary>
        /// Ready once tick has cleared endCoolTime, or when no cooldown was ever added.
        /// </summary>
        public bool IsReady()
        {
            return endCoolTime <= 0;
        }

		public void AddCoolTime(float coolTime, bool sendScript)
        {
            // Starting from idle anchors the cooldown at the current time and records its length;
            // a call during a cooldown only extends endCoolTime. Example: an 8 s cooldown at time
            // 100 ends at 108; AddCoolTime(2) at 103 moves it to 110, so offsetTime = 8 - (110 -
            // 103) = 1.
            if(endCoolTime <= 0)
            {
                endCoolTime = Battle.time;
                lastCoolTotal = coolTime;
            }
            endCoolTime += coolTime;
            // Same audience filter as in tick: only non-normal skills of the local side's
            // non-backup armies get cooldown scripts.
            if (!isNormalSkill() && army.isAttacker() == Battle.Instance.SelfIsAttacker && !army.IsBackup)
            {
                // 进入冷却，推送下
                battle.msg.SkillCoolBegin end = new battle.msg.SkillCoolBegin();
                end.armyId = army.Id;
                end.coolTime = lastCoolTotal;
                end.offsetTime = end.coolTime - (endCoolTime - Battle.time);
                Battle.Instance.addScript((int)ScriptType.SkillCoolBegin, end);
            }
        }

        // 增加全局cd，只有第1个大招生效
        public bool AddGlobalCoolTime()
        {
            // Returns false while any cooldown is running, so only idle skills receive the global
            // cooldown.
            if(endCoolTime > 0)
            {
                return false;
            }
            endCoolTime = Battle.time;
            float time = Consts.SKILL_GLOBAL_COOL / 1000.0f;
            // Armies not on the local side wait 3 extra seconds on top of SKILL_GLOBAL_COOL.
            if (Battle.Instance.SelfIsAttacker != army.isAttacker())
            {
                time += 3;
            }
            endCoolTime += time;
            if (!isNormalSkill() && army.isAttacker() == Battle.Instance.SelfIsAttacker && !army.IsBackup)
            {
                // 进入冷却，推送下
                battle.msg.SkillCoolBegin end = new battle.msg.SkillCoolBegin();
                end.armyId = army.Id;
                end.offsetTime = 0;
                end.coolTime = time;
                Battle.Instance.addScript((int)ScriptType.SkillCoolBegin, end);
            }
            return true;
        }

		public void run(Army selectedTarget)
		{
            // Once the battle has ended, no selection, effects or cooldown happen.
            if (Battle.Instance.isEnd())
            {
                return;
            }
            
            // 选一个目标
            if(targets.size == 0)
            {
                // Any targetType not listed leaves the list empty.
                switch (skillCfg.targetType)
				{
				    case 3:
				    {
                        // 自己
                        targets.Add(army);
                        break;
				    }
				    // Cases 0 and 6 take every enemy or friend with no range check.
				    case 0:
				    {
                        // 全体敌人
                        List<Army> all = Battle.Instance.getAllEnemy(this.army);
                        foreach (Army target in all)
                        {
                            targets.Add(target);
                        }
                        break;
				    }
				    case 6:
				    {
                        // 全体友军
                        List<Army> all = Battle.Instance.getAllFriends(this.army);
                        foreach (Army target in all)
                        {
                            targets.Add(target);
                        }
                        break;
				    }
				    case 1:
				    {
                        // 特定范围（检查兵种）
                        List<int> enemyIdsInRange = getEnemiesInRange();
                        foreach (int armyId in enemyIdsInRange)
                        {
                            Army target = Singleton<Battle>.Instance.getArmy(armyId);
                            if (target != null)
                            {
                                targets.Add(target);
                            }
                        }
                        break;
				    }
				    case 5:
				    {
                        // 自己及友军（检查兵种）
                        targets.Add(army);
                        List<int> enemyIdsInRange = getFriendsInRange();
                        foreach (int armyId in enemyIdsInRange)
                        {
                            Army target = Singleton<Battle>.Instance.getArmy(armyId);
                            if (target != null)
                            {
                                targets.Add(target);
                            }
                        }
                        break;
				    }
				    case 7:
				    {
                        // 敌方单体（随机，检查兵种）
				        if(selectedTarget != null && !selectedTarget.isDead() && selectedTarget.isAttacker() != army.isAttacker())
                        {
                            List<int> enemyIdsInRange = getEnemiesInRange();
                            if (enemyIdsInRange.Contains(selectedTarget.Id))
                            {
                                targets.Add(selectedTarget);
                                break;
                            }
                        }
                        if(army.normalTarget != null)
                        {
                            List<int> enemyIdsInRange = getEnemiesInRange();
                            if (enemyIdsInRange.Contains(army.normalTarget.Id))
                            {
                                targets.Add(army.normalTarget);
                                break;
                            }
                        }
                        
                        int enemyId = BattleMgr.Instance.GetNearEmemy(army.Id, getSkillRange(), -1);
                        if(enemyId > 0)
                        {
                            Army target = Singleton<Battle>.Instance.getArmy(enemyId);
                            if (target != null)
                            {
                                targets.Add(target);
                            }
                        }
				        break;
				    }
				    case 2:
				    {
                        // 敌方单体（检查兵种）
				        if(selectedTarget != null && !selectedTarget.isDead() && selectedTarget.isAttacker() != army.isAttacker())
                        {
                            List<int> enemyIdsInRange = getEnemiesInRange();
                            if (enemyIdsInRange.Contains(selectedTarget.Id))
                            {
                                targets.Add(selectedTarget);
                                break;
                            }
                        }
                        int enemyId = BattleMgr.Instance.GetNearEmemy(army.Id, getSkillRange(), -1);
                        if (enemyId > 0)
                        {
                            Army target = Singleton<Battle>.Instance.getArmy(enemyId);
                            if (target != null)
                            {
                                targets.Add(target);
                            }
                        }
				        break;
				    }
				    case 4:
				    {
                        // 友方单体（检查兵种）
                        int friendId = BattleMgr.Instance.GetNearFriend(army.Id, getSkillRange(), -1);
                        if (friendId > 0)
                        {
                            Army target = Singleton<Battle>.Instance.getArmy(friendId);
                            if (target != null)
                            {
                                targets.Add(target);
                            }
                        }
				        break;
				    }
				}
            }
            // Ordering and trimming happen only with two or more candidates, so a single target is
            // kept even when targetSize is 0.
            if (targets.size > 1)
            {
                // targetSelect 1 and unlisted values keep the gathered order.
                switch (skillCfg.targetSelect)
                {
                    case 1: {
                        // 随机，不用检查
                        break;
                    }
                    case 4: {
                        // 按附加状态数multi dec
                        targets.Sort(HaveBuffCmp);
                        break;
                    }
                    case 5: {
                        // 按减益状态数multi dec
                        targets.Sort(HaveDeBuffCmp);
                        break;
                    }

                    case 2: {
                        // 兵力multi dec
                        targets.Sort(HpDownCmp);
                        break;
                    }
                    case 3: {
                        // 兵力multi inc
                        targets.Sort(HpUpCmp);
                        break;
                    }
                    case 6: {
                        // 武力multi dec
                        targets.Sort(WuliDownCmp);
                        break;
                    }
                    case 7: {
                        // 武力multi inc
                        targets.Sort(WuliUpCmp);
                        break;
                    }
                    case 8: {
                        // 智力multi dec
                        targets.Sort(ZhiliDownCmp);
                        break;
                    }
                    case 9: {
                        // 智力multi inc
                        targets.Sort(ZhiliUpCmp);
                        break;
                    }
                    case 10: {
                        // 士气multi dec
                        targets.Sort(ShiqiDownCmp);
                        break;
                    }
                    case 11: {
                        // 士气multi inc
                        targets.Sort(ShiqiUpCmp);
                        break;
                    }
                    case 12: {
                        // 距离multi dec
                        targets.Sort(DistanceDownCmp);
                        break;
                    }
                    case 13: {
                        // 距离multi inc
                        targets.Sort(DistanceUpCmp);
                        break;
                    }
                }
                // This second sort runs after the targetSelect ordering and puts armies matching
                // targetBingZhong ahead of the rest.
                if (skillCfg.targetBingZhong != (int)BingZhongRWType.Any)
                {
                    targets.Sort(BingzhongCmp);
                }
                
                // 取前N个
                for (int i = targets.size - 1; i >= skillCfg.targetSize; i--)
                {
                    targets.RemoveAt(i);
                }
            }
			
			// A normal skill with no target stops here without a cooldown, so the next call can
			// try again. Other skills still run, post empty results and go on cooldown.
			if(isNormalSkill() && targets.size == 0) 
            {
                return;
            }
            
            if(Debug.isDebugBuild && targets.size == 0) {
                Debug.LogError("[battlelogic]skill no target id=" + Id);
            }
            
            List<HeroEffect> beforeEffects = null;
            // Before-effects are attached to the releaser only around perform and detached right
            // after, so they affect this cast's per-target calculations and nothing later.
            if(skillCfg.beforeEffects.Count > 0)
            {
                beforeEffects = new List<HeroEffect>(skillCfg.beforeEffects.Count);
                foreach (SkillEffectParams p in skillCfg.beforeEffects)
                {
                    HeroEffect effect = Singleton<EffectManager>.Instance.GetEffect(p.id, p.args);
                    beforeEffects.Add(effect);
                    effect.attach(army, army);
                }
            }
			
			perform(targets);
            
            if(isNormalSkill() && targets.size > 0) 
            {
                // Remembered so the next targetType 7 cast prefers the same enemy.
                army.normalTarget = targets[0];
            }
            
            if(beforeEffects != null)
            {
                foreach(HeroEffect effect in beforeEffects)
                {
                    effect.detach(army);
                }
                beforeEffects = null;
            }
			
			// 技能效果通知
			foreach (SkillEffectParams p in skillCfg.selfEffects)
			{
				// Self-effects are attached to the releaser and, unlike before-effects, are not
				// detached here.
				HeroEffect effect = Singleton<EffectManager>.Instance.GetEffect(p.id, p.args);
				effect.attach(army, army);
			}
			
			// 伤害通知
			if (army.getHpChange() != 0)
			{
				// 兵力变化
				HpChanged arrayHurt = new HpChanged();
				// Any HP change pending on the releaser after the cast is posted and committed
				// here, once per cast rather than per target.
				arrayHurt.id = army.Id;
				arrayHurt.hp = army.getHpChange();
                arrayHurt.realHpChange = army.commitAndGetHpChange();
				Battle.Instance.addScript((int)ScriptType.HPChanged, arrayHurt);
			}
			// Cleared so the next run selects afresh.
			targets.Clear();

            AddCoolTime(getCoolCD(), true);

            if(!isNormalSkill())
            {
                // 英雄主动放技能
                Battle.Instance.onArmyActiveRunSkill(army);
            }
		}

		protected void perform(BetterList<Army> targets)
		{
            PerformSkill skillResult = new PerformSkill();
            // The script is registered first and filled in afterwards. Targets that dodge are
            // still listed in it; dead ones are not.
            Battle.Instance.addScript((int)ScriptType.PerformSkill, skillResult);
            
            skillResult.id = army.Id;
            skillResult.skillId = skillCfg.id;
            foreach (Army target in targets)
            {
                // Dead targets are logged and skipped entirely, with no result entry and no
                // handlers.
                if(target.isDead())
                {
                    Debug.LogError("[battle]skill target is dead, skillId=" + skillCfg.id);
                    continue;
                }
                PerformResult result = new PerformResult();
                result.id = target.Id;
                result.result = (byte)PerformType.NormalHit;
                skillResult.targets.Add(result);
				bool hit;
                if (skillCfg.mingZhong == 1)
                {
                    hit = true;
                }
				else
				{
					hit = Formulas.hit(army, target);
				}
                
                // A miss records Dodge, runs the releaser's OnTargetDodge and the target's
                // OnSelfDodge handlers, and skips effects, damage and buffs for this target.
                if (!hit)
                {
                    result.result = (byte)PerformType.Dodge;
                    // 命中率（AttackerDodgeRate）
                    List<OnTargetDodge> list1 = army.getHandlers<OnTargetDodge>();
                    foreach (OnTargetDodge h in list1)
                    {
                        h.onTargetDodge(army, target, this);
                    }
                    
                    // 闪避率（AttackerHitRate）
                    List<OnSelfDodge> list2 = target.getHandlers<OnSelfDodge>();
                    foreach (OnSelfDodge h in list2)
                    {
                        h.onSelfDodge(army, target, this);
                    }
                    continue;
                }
				
				// 给目标添加携带效果
                foreach(SkillEffectParams p in skillCfg.effectParams)
				{
					HeroEffect effect = Singleton<EffectManager>.Instance.GetEffect(p.id, p.args);
					// Carried effects are attached with the releaser as source before any handler
					// runs; a null effect is skipped.
					if (effect == null)
					{
						continue;
					}
					effect.attach(army, target);
				}
                
                // 学习技能时发动攻击才出现（BeforeAttack）
                List<BeforePerformSkill> list6 = army.getHandlers<BeforePerformSkill>();
                foreach (BeforePerformSkill h in list6)
                {
                    // Order per target: the releaser's before-handlers run ahead of the target's,
                    // then the crit check, then the perform handlers (releaser then target), and
                    // finally the after-handlers.
                    h.beforePerform(army, target, this);
                }
                
                List<BeforeBePerformSkill> list7 = target.getHandlers<BeforeBePerformSkill>();
                foreach (BeforeBePerformSkill h in list7)
                {
                    h.beforeBePerform(army, target, this);
                }
                
                bool properBaoji = true;
                // The first CanBaoji handler that returns false blocks the crit roll; with no
                // handlers, a crit stays possible.
                List<CanBaoji> list10 = army.getHandlers<CanBaoji>();
                foreach (CanBaoji h in list10)
                {
                    properBaoji = h.canBaoji(army, target, this);
                    if(!properBaoji)
                    {
                        break;
                    }
                }
				// 暴击（Misfortune）
                bool baoji = false;
                // A negative baoJiProb disables crits. baoJiProb is divided by 100 in integer math
                // before being added to stat 5, so 1550 adds 15.
                if (properBaoji && skillCfg.baoJiProb >= 0 && Formulas.attackBaoji(army, target, skillCfg.baoJiProb / 100))
				{
                    baoji = true;
                    result.result = (byte)PerformType.Baoji;
                }

                List<OnPerformSkill> list14 = army.getHandlers<OnPerformSkill>();
                foreach (OnPerformSkill h in list14)
                {
                    h.perform(army, target, this, baoji);
                }
                
                List<BePerformSkill> list15 = target.getHandlers<BePerformSkill>();
                foreach (BePerformSkill h in list15)
                {
                    h.bePerform(army, target, this, baoji);
                }
                
                // harm reads whatever HP change is pending on the target after the handlers ran;
                // negative values are treated as damage below.
                int harm = target.getHpChange(); // 伤害普通攻击值
                if (baoji)
                {
                    // A crit scales it by 1.5 and truncates, so -300 becomes -450.
                    harm = (int)(harm * 1.5f);
                    target.adjustHpChange(harm);
                }
                
                if(harm < 0) {
                    // Only damage is scaled, by releaser percent 6 against target percent 7. With
                    // 1000 and 3000 the factor is 0.8, so -450 becomes -360; a factor under 0.25
                    // is raised to 0.25. Positive changes skip this step.
                    float factor = (10000f + army.getPercent(6) - target.getPercent(7)) / 10000f;
                    if (factor < 0.25f)
                    {
                        // AttackerIgnoreRate
                        factor = 0.25f;
                    }
                    harm = (int)(harm * factor);
                    target.adjustHpChange(harm);
                }
                result.hpChange = target.getHpChange();
                // hpChange keeps the computed value, while realHpChange is what commit reports
                // back.
                result.realHpChange = target.commitAndGetHpChange();

                // Buffs are only rolled on targets that survived the committed change.
                if (!target.isDead())
                {
                    // 目标附加状态
                    foreach (KeyValuePair<int, int> buffKv in skillCfg.targetBuffs)
                    {
                        // The buff chance uses the target's stat 15, 16 or 17 depending on buff
                        // type, in integer math. Prob 5000 with percent 20 and fixed 0 becomes
                        // 6000, and randProb() must fall below it.
                        int prob = buffKv.Value;
                        SkillBuff buffCfg = SkillBuff.Get(buffKv.Key);
                        if(buffCfg.type == (int)SkillBuffType.Zhibu_Bad)
                        {
                            prob += prob * target.getPercent(15) / 100 + target.getFixed(15);
                        }
                        else if(buffCfg.type == (int)SkillBuffType.Good)
                        {
                            prob += prob * target.getPercent(17) / 100 + target.getFixed(17);
                        }
                        else if(buffCfg.type == (int)SkillBuffType.Bad)
                        {
                            prob += prob * target.getPercent(16) / 100 + target.getFixed(16);
                        }
                        if(Battle.Instance.randProb() < prob)
                        {
                            target.addStatus(army, buffKv.Key, null);
                        }
                    }
                }
                
                // （ExtraRebound）
                List<AfterPerformSkill> list18 = army.getHandlers<AfterPerformSkill>();
                foreach (AfterPerformSkill h in list18)
                {
                    h.afterPerform(army, target, this, baoji);
                }
                
                List<AfterBePerformSkill> list19 = target.getHandlers<AfterBePerformSkill>();
                foreach (AfterBePerformSkill h in list19)
                {
                    h.afterBePerform(army, target, this, baoji);
                }
			}
			
			// Self-buffs are added once per cast, whether or not any target was hit.
			foreach (int bid in skillCfg.selfBuffs)
			{
			    army.addStatus(army, bid, null);
			}
			
            // 发起者技能效果结算结束
            PerformSkillEnd end = new PerformSkillEnd();
            end.releaserId = army.Id;
            // Posted once per cast, after all targets and self-buffs.
            Battle.Instance.addScript((int)ScriptType.PerformSkillEnd, end);
            
			// 保存战报信息
            RunSkillInfo skillInfo = new RunSkillInfo();
            // The releaser id and target ids are cast to byte, which keeps only their low eight
            // bits; time is relative to the battle start.
            skillInfo.releaser = (byte)(skillResult.id);
            skillInfo.skillId = skillResult.skillId;
            skillInfo.time = Battle.time - Battle.Instance.getStartTime();
            for (int i = 0, count = skillResult.targets.Count; i < count; i++)
            {
                skillInfo.targets.Add((byte)(skillResult.targets[i].id));
            }
			Battle.Instance.AddRunSkillInfo(skillInfo);

		}

        /// <summary>
        /// Comparators subtract values: Up variants sort ascending and Down variants descending.
        /// </summary>
        private int HpUpCmp(Army army1, Army army2)
        {
            return army1.getHp() - army2.getHp();
        }
        private int HpDownCmp(Army army1, Army army2)
        {
            return army2.getHp() - army1.getHp();
        }
        private int WuliUpCmp(Army army1, Army army2)
        {
            return army1.getValue((int)PropName.AttributeWuli) - army2.getValue((int)PropName.AttributeWuli);
        }
        private int WuliDownCmp(Army army1, Army army2)
        {
            return army2.getValue((int)PropName.AttributeWuli) - army1.getValue((int)PropName.AttributeWuli);
        }
        private int ZhiliUpCmp(Army army1, Army army2)
        {
            return army1.getValue((int)PropName.AttributeZhili) - army2.getValue((int)PropName.AttributeZhili);
        }
        private int ZhiliDownCmp(Army army1, Army army2)
        {
            return army2.getValue((int)PropName.AttributeZhili) - army1.getValue((int)PropName.AttributeZhili);
        }
        private int ShiqiUpCmp(Army army1, Army army2)
        {
            return army1.getShiqi() - army2.getShiqi();
        }
        private int ShiqiDownCmp(Army army1, Army army2)
        {
            return army2.getShiqi() - army1.getShiqi();
        }
        private int DistanceUpCmp(Army army1, Army army2)
        {
            // Squared distances are subtracted and truncated to int, so pairs whose squared
            // distances differ by less than 1 compare equal.
            return (int)(BattleMgr.Instance.GetSqrDistance(army.Id, army1.Id) - BattleMgr.Instance.GetSqrDistance(army.Id, army2.Id));
        }
        private int DistanceDownCmp(Army army1, Army army2)
        {
            return (int)(BattleMgr.Instance.GetSqrDistance(army.Id, army2.Id) - BattleMgr.Instance.GetSqrDistance(army.Id, army1.Id));
        }
        private int HaveBuffCmp(Army army1, Army army2)
        {
            // Armies with a buff sort ahead of those without, and order within each group is left
            // to the sort. The debuff and bingzhong comparators follow the same pattern.
            bool b1 = army1.haveBuff();
            bool b2 = army2.haveBuff();
            if(b1)
            {
                return (b2 ? 0 : -1);
            }
            else
            {
                return (b2 ? 1 : 0);
            }
        }
        private int HaveDeBuffCmp(Army army1, Army army2)
        {
            bool b1 = army1.haveDebuff();
            bool b2 = army2.haveDebuff();
            if(b1)
            {
                return (b2 ? 0 : -1);
            }
            else
            {
                return (b2 ? 1 : 0);
            }
        }
        private int BingzhongCmp(Army army1, Army army2)
        {
            bool b1 = isMatchTargetBingzhong(army1);
            bool b2 = isMatchTargetBingzhong(army2);
            if (b1)
            {
                return (b2 ? 0 : -1);
            }
            else
            {
                return (b2 ? 1 : 0);
            }
        }

	}

}
