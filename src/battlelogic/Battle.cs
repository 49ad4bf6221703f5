/*
 * Runs one battle at a time on the client. It takes an SBattleStart message, or builds one for a
 * demo, and turns each army entry into an Army. A repeating timer then drives the fight: each tick
 * runs the registered tickers, ticks the live armies, summons backups and fires ready active
 * skills. Anything the view must show is queued as numbered Marshal messages in scripts and
 * flushed to BattleMgr after the tick. Time comes from a battle clock that leaves out paused
 * spans, and dice come from the start message's number list when it has one. The expected order is
 * DoBattleStart, which sends FightStart and pauses, then Start, which resumes and starts the
 * timer, then Close or Exit, with SendResult reporting the outcome.
 */
using battle.msg;
using battlelogic.effect;
using battlelogic.skillcond;
using cfg;
using Net;
using Share;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace battlelogic
{
    /// <summary>
    /// Holds all battle state in one shared instance reached through
    /// Singleton&lt;Battle&gt;.Instance, so every static helper here reads that same instance.
    /// </summary>
    public class Battle : Singleton<Battle>
    {
        /// <summary>
        /// Callback run once per battle tick with the current battle time from Battle.time.
        /// </summary>
        public delegate void Ticker(float time);

        /// <summary>
        /// Largest number of armies one side may have on the field; backups are only summoned while
        /// a side is below this.
        /// </summary>
        private const int ArmyMax = 5;
        private const bool PrintDebug = false;

        private bool started;

        protected long attackerRoleId;
        protected int sceneId;

        /// <summary>
        /// Backup mode per side: 1 summons when the side's live count drops to the matching arg or
        /// lower, 2 summons every arg milliseconds of battle time; any other value never summons.
        /// </summary>
        protected int attackerBackupMode;
        protected int defenderBackupMode;

        protected int attackerBackupArg;
        protected int defenderBackupArg;

        /// <summary>
        /// Battle time of the last summon that brought in at least one army, used as the start of
        /// the next mode-2 interval.
        /// </summary>
        protected float lastAttackerBackupTime;
        protected float lastDefenderBackupTime;

        protected HashSet<int> attackerJuntuanBuildings; // 攻击方的开启的军团科技类型
        protected HashSet<int> defenderJuntuanBuildings; // 防守方的开启的军团科技类型

        protected List<Army> attackers = new List<Army>();
        protected List<Army> defenders = new List<Army>();
        /// <summary>
        /// Backups already summoned onto the player's own side; CheckRunSkill fires their skills
        /// from here instead of from the waiting queues.
        /// </summary>
        protected List<Army> selfInBattleBackups = new List<Army>();

        /// <summary>
        /// Reused snapshot of the live armies for one Tick, so armies that die and leave attackers
        /// or defenders mid-loop do not disturb the iteration.
        /// </summary>
        protected BetterList<Army> tickingArmys = new BetterList<Army>();
        protected bool attackerWin;

        /// <summary>
        /// Pre-rolled values consumed in order by randProb and wrapped around at the end; randIndex
        /// is the next one to read.
        /// </summary>
        protected List<int> randNums;
        protected int randIndex;

        /// <summary>
        /// Id of each side's main army, or -1 when there is none.
        /// </summary>
        protected int attackerMainArmyId = -1;
        protected int defenderMainArmyId = -1;

        protected int attackerFormId = -1;
        protected int defenderFormId = -1;

        protected List<Army> attackerBackups = new List<Army>();
        protected List<Army> defenderBackups = new List<Army>();

        /// <summary>
        /// Pending view messages as (script id, message) pairs, kept in the order they were added
        /// until notifyScripts flushes them.
        /// </summary>
        protected List<KeyValuePair<int, Marshal>> scripts = new List<KeyValuePair<int, Marshal>>();

        /// <summary>
        /// Every TerrainCfg id, filled by init; a scene is picked from it when the start message
        /// carries no scene.
        /// </summary>
        private readonly List<int> sceneIds = new List<int>();

        private bool autoRunSkill;
        private CBattleResult battleResult;

        public Battle()
        {
        }

        /// <summary>
        /// Must run once before any battle: it fills sceneIds and subscribes onBattleStart and
        /// OnCloseSession. A second call would add each scene id again and subscribe both handlers
        /// a second time.
        /// </summary>
        public void init()
        {
            foreach (int id in TerrainCfg.GetAll().Keys)
            {
                sceneIds.Add(id);
            }

            SBattleStart.handler += onBattleStart;
            SkillCondition.init();

            OnlineEvent.OnCloseSession += OnCloseSession;
        }

        /// <summary>
        /// Closing the network session ends any running battle the same way a normal finish does.
        /// </summary>
        private void OnCloseSession()
        {
            Close();
        }

        private bool mBackupUsed = false;
        private int attackerDeadNum;
        private int defenderDeadNum;
        /// <summary>
        /// Hp ratio per army type id, from 0 to 1. Armies that share a type id share one entry, and
        /// the last write wins.
        /// </summary>
        private Dictionary<int, float> defenderHpInfo = new Dictionary<int, float>();
        private Dictionary<int, float> attackerHpInfo = new Dictionary<int, float>();

        /// <summary>
        /// Handle from TimeUtil.RepeatCall, or -1 when no tick timer is running.
        /// </summary>
        private int tickTimerId = -1;
        /// <summary>
        /// Unity frame of the last tick, so the battle advances at most once per frame.
        /// </summary>
        private int lastTickFrame = -1;
        /// <summary>
        /// Sum of all finished pause spans, in Unity seconds.
        /// </summary>
        private float pausedTotaltime;

        private float startTime = -1;
        private int totalTime = -1;
        /// <summary>
        /// Battle time at which checkEnd reports the battle over, set by Start to start time plus
        /// totalTime.
        /// </summary>
        private float timeoutTime = -1;

        private System.Random mRand = new System.Random();

        /// <summary>
        /// Battle clock: Unity time minus all paused spans, frozen at the pause start while paused.
        /// With 3 s already paused and a pause begun at 50, it reads 47. After Resume at 60,
        /// pausedTotaltime is 13, so at 61 it reads 48.
        /// </summary>
        public static float time
        {
            get
            {
                if (Singleton<Battle>.Instance.lastPauseStartTime > 0)
                {
                    return Singleton<Battle>.Instance.lastPauseStartTime - Singleton<Battle>.Instance.pausedTotaltime;
                }
                else
                {
                    return UnityEngine.Time.time - Singleton<Battle>.Instance.pausedTotaltime;
                }
            }
        }

        /// <summary>
        /// Resume runs first because notifyBattleStart left the battle paused. The started guard
        /// lets a second call only resume. Once started is set, a timer that is already running
        /// returns before the clock and timer are set up again.
        /// </summary>
        public void Start()
        {
            Resume();

            if (started) return;
            started = true;

            // Per-battle tallies are reset only here and not in Clear, so SendResult can still
            // read them after Close has cleared the armies.
            attackerHpInfo.Clear();
            defenderHpInfo.Clear();
            mBackupUsed = false;
            attackerDeadNum = 0;
            defenderDeadNum = 0;

            scripts.Clear();

            battleResult = new CBattleResult();

            if (tickTimerId > 0)
            {
                return;
            }

            // With totalTime 120 and a start at battle time 10, the battle times out at 130.
            startTime = time;
            timeoutTime = time + totalTime;

            lastAttackerBackupTime = time;
            lastDefenderBackupTime = time;

            // The timer's callbacks come back through onTickTimer, which does nothing while paused
            // or twice in one frame.
            tickTimerId = TimeUtil.RepeatCall(0, 0.1f, onTickTimer);

            addScript(16, new StartTiming());

            foreach (Army army in attackers)
            {
                army.onBattleStart();
            }

            foreach (Army army in defenders)
            {
                army.onBattleStart();
            }

            // Flushes StartTiming together with whatever the armies' onBattleStart calls queued.
            notifyScripts();
        }

        /// <summary>
        /// True whenever the id is not in a live side list, which also covers backups not yet
        /// summoned.
        /// </summary>
        public bool IsArmyDead(int armyId)
        {
            return getArmy(armyId) == null;
        }
        
        public bool IsAutoRunSkill()
        {
            return autoRunSkill;
        }

        public void SetAutoRunSkill(bool auto)
        {
            autoRunSkill = auto;
        }

        /// <summary>
        /// Manually fires an army's active skill. Returns false once a side is empty, when the army
        /// is not on the field, or when it has no ready active skill.
        /// </summary>
        public bool RunSkill(int armyId)
        {
            if (isEnd())
            {
                return false;
            }

            Army army = getArmy(armyId);
            if (army == null)
            {
                return false;
            }

            Skill skill = army.getActiveSkill();
            if (skill != null && skill.IsReady())
            {
                skill.run(null);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only valid between Start, which creates battleResult, and SendResult, which sets it to
        /// null.
        /// </summary>
        public void AddRunSkillInfo(RunSkillInfo runInfo)
        {
            battleResult.runSkillInfos.Add(runInfo);
        }

        public bool SelfIsAttacker
        {
            get { return mSelfIsAttacker; }
        }
        /// <summary>
        /// Set in DoBattleStart by comparing the attacker role id with the local role id.
        /// </summary>
        private bool mSelfIsAttacker = true; 

        public bool IsSelfSide(Army army)
        {
            return army.isAttacker() == SelfIsAttacker;
        }

        /// <summary>
        /// The win is decided only by whether the defenders are wiped out, so a timeout with both
        /// sides alive counts as a defender win. FightEnd must be flushed before started is
        /// cleared, because notifyScripts does nothing once started is false.
        /// </summary>
        public void Close()
        {
            if (started)
            {
                attackerWin = defenders.Count == 0;

                FightEnd fightEnd = new FightEnd();
                fightEnd.attackerWin = attackerWin;
                addScript(6, fightEnd);

                notifyScripts();

                started = false;
            }

            Clear();
        }

        /// <summary>
        /// Emptying defenders first makes Close record an attacker win.
        /// </summary>
        public void DebugExit()
        {
            defenders.Clear();
            Close();
        }

        /// <summary>
        /// Leaves without queuing FightEnd and tells the server the player quit.
        /// </summary>
        public void Exit()
        {
            Clear();
            started = false;

            OnlineMgr.Ins.Send(new CQuitBattle());
        }

        /// <summary>
        /// The hp tables are copied so a later battle's Clear and Start cannot change what was
        /// sent. battleResult is set to null afterwards, so the next result needs a new Start.
        /// </summary>
        public void SendResult()
        {
            battleResult.attackerWin = attackerWin;
            battleResult.attackerDie = attackerDeadNum;
            battleResult.defenderDie = defenderDeadNum;
            battleResult.attackerHpInfo = new Dictionary<int, float>(attackerHpInfo);
            battleResult.defenderHpInfo = new Dictionary<int, float>(defenderHpInfo);
            OnlineMgr.Ins.Send(battleResult, typeof(SBattleResult));

            battleResult = null;
        }

        /// <summary>
        /// Unity time when the current pause began, or -1 when not paused.
        /// </summary>
        float lastPauseStartTime = -1;
        /// <summary>
        /// Calling it again while already paused keeps the first start time, so nested pauses count
        /// once.
        /// </summary>
        public void Pause()
        {
            if (lastPauseStartTime < 0)
            {
                lastPauseStartTime = UnityEngine.Time.time;
            }
        }

        /// <summary>
        /// Adds the finished pause span to pausedTotaltime so Battle.time carries on from where it
        /// froze.
        /// </summary>
        public void Resume()
        {
            if (lastPauseStartTime > 0)
            {
                pausedTotaltime += UnityEngine.Time.time - lastPauseStartTime;
                lastPauseStartTime = -1;
            }
        }

        public float getStartTime()
        {
            return startTime;
        }

        /// <summary>
        /// Additions and removals are only recorded here. onTickTimer applies them after its ticker
        /// loop, because changing the HashSet while it is being looped over would throw.
        /// </summary>
        public void AddTicker(Ticker ticker)
        {
            tickersToAdd.Add(ticker);
        }

        public void RemoveTicker(Ticker ticker)
        {
            tickersToRemove.Add(ticker);
        }

        private readonly HashSet<Ticker> tickers = new HashSet<Ticker>();
        private readonly List<Ticker> tickersToAdd = new List<Ticker>();
        private readonly List<Ticker> tickersToRemove = new List<Ticker>();

        /// <summary>
        /// Builds a local start message from two fixed monster configs and runs it through the same
        /// DoBattleStart path as a real battle.
        /// </summary>
        public static void StartDemoBattle()
        {
            cfg.MonsterCfg attacker = MonsterCfg.Get(99);
            cfg.MonsterCfg defender = MonsterCfg.Get(100);

            SBattleStart msg = new SBattleStart();
            msg.attackerId = Singleton<RoleMgr>.Instance.RoleId;
            msg.totalTime = 120;
            // battle scene
            msg.sceneId = attacker.scenes[0];

            // Ids count up across attacker heroes, attacker backups, defender heroes and defender
            // backups, so each one is unique. With 3 attacker monsters and 2 backups, attackers
            // get 1 to 3, backups 4 and 5, and defenders start at 6.
            int armyId = 1;
            // attacker hero
            int pos = 1;
            foreach (cfg.ArmyInfo armyInfo in attacker.monsterList)
            {
                BattleArmyInfo heroInfo = new BattleArmyInfo();
                heroInfo.type = (int) ArmyType.NPC;
                heroInfo.id = armyId++;
                heroInfo.posIndex = (byte) armyInfo.armyPos;
                heroInfo.typeId = armyInfo.armyId;
                // Only the attacker's field heroes are set to manual; every other demo army is
                // auto.
                heroInfo.auto = false;
                if (pos == attacker.chiefPos)
                {
                    msg.attackerMainId = heroInfo.id;
                }
                msg.attackers.Add(heroInfo);

                pos++;
            }
            msg.attackerFormId = attacker.formId;
            // backup info
            msg.attackerBackupMode = (byte) attacker.backupsAppearMode;
            msg.attackerBackupArg = attacker.backupsAppearArg;
            foreach (int backupArmyId in attacker.backups)
            {
                BattleArmyInfo backupInfo = new BattleArmyInfo();
                backupInfo.type = (int)ArmyType.NPC;
                backupInfo.id = armyId++;
                // Backups get position 0 here; their real position is picked by RandAvailablePos
                // when they are summoned.
                backupInfo.posIndex = 0;
                backupInfo.typeId = backupArmyId;
                backupInfo.auto = true;
                msg.attackerBackups.Add(backupInfo);
            }
            
            // defender hero
            pos = 1;
            foreach (cfg.ArmyInfo armyInfo in defender.monsterList)
            {
                BattleArmyInfo heroInfo = new BattleArmyInfo();
                heroInfo.type = (int)ArmyType.NPC;
                heroInfo.id = armyId++;
                heroInfo.posIndex = (byte)armyInfo.armyPos;
                heroInfo.typeId = armyInfo.armyId;
                heroInfo.auto = true;
                if (pos == defender.chiefPos)
                {
                    msg.defenderMainId = heroInfo.id;
                }
                msg.defenders.Add(heroInfo);

                pos++;
            }
            msg.defenderFormId = defender.formId;
            // backup info
            msg.defenderBackupMode = (byte)defender.backupsAppearMode;
            msg.defenderBackupArg = defender.backupsAppearArg;
            foreach (int backupArmyId in defender.backups)
            {
                BattleArmyInfo backupInfo = new BattleArmyInfo();
                backupInfo.type = (int)ArmyType.NPC;
                backupInfo.id = armyId++;
                backupInfo.posIndex = 0;
                backupInfo.typeId = backupArmyId;
                backupInfo.auto = true;
                msg.defenderBackups.Add(backupInfo);
            }

            // Set before DoBattleStart so that method forces auto skills off for the demo.
            Singleton<Battle>.Instance.isDemoBattle = true;
            Singleton<Battle>.Instance.DoBattleStart(msg);
        }

        public bool IsInDemoBattle
        {
            get { return isDemoBattle; }
        }

        private bool isDemoBattle;

        /// <summary>
        /// Network handler subscribed in init; a battle started by the server is never a demo.
        /// </summary>
        private void onBattleStart(SBattleStart info)
        {
            isDemoBattle = false;
            DoBattleStart(info);
        }

        /// <summary>
        /// Auto skills follow the saved setting, are turned off and saved off when the feature
        /// limit check fails, and are always off in a demo.
        /// </summary>
        private void DoBattleStart(SBattleStart info)
        {
            Singleton<BattleMgr>.Instance.BattleStarted = true;
            autoRunSkill = Singleton<Settings>.Instance.IsAutoBattle();
            if (autoRunSkill)
            {
                Boolean ret = Singleton<FunctionActivateMgr>.Instance.CheckAutoBattleLimit(false);
                if (!ret)
                {
                    autoRunSkill = false;
                    Singleton<Settings>.Instance.SetAutoBattle(false);
                }
            }
            if(IsInDemoBattle)
            {
                autoRunSkill = false;
            }

            attackerRoleId = info.attackerId;
            mSelfIsAttacker = (attackerRoleId == Singleton<RoleMgr>.Instance.RoleId);
            sceneId = info.sceneId;
            // A scene id of 0 or less picks a random terrain, which needs init to have filled
            // sceneIds.
            if (sceneId <= 0)
            {
                sceneId = sceneIds[mRand.Next(sceneIds.Count)];
            }

            totalTime = info.totalTime;
            attackerMainArmyId = info.attackerMainId;
            defenderMainArmyId = info.defenderMainId;
            attackerFormId = info.attackerFormId;
            defenderFormId = info.defenderFormId;
            attackerJuntuanBuildings = info.attackerJuntuanBuildings;
            defenderJuntuanBuildings = info.defenderJuntuanBuildings;
            attackerBackupMode = info.attackerBackupMode;
            defenderBackupMode = info.defenderBackupMode;
            attackerBackupArg = info.attackerBackupArg;
            defenderBackupArg = info.defenderBackupArg;

            randNums = info.rands;
            randIndex = 0;
            // Every army is constructed and listed before any init runs. Every init runs before
            // the main hero skills, and those run before the formation and Juntuan effects are
            // attached.
            foreach (var armyInfo in info.attackers)
            {
                attackers.Add(CreateArmy(armyInfo, false));
            }

            foreach (var armyInfo in info.defenders)
            {
                defenders.Add(CreateArmy(armyInfo, false));
            }

            foreach (var armyInfo in info.attackerBackups)
            {
                attackerBackups.Add(CreateArmy(armyInfo, true));
            }

            foreach (var armyInfo in info.defenderBackups)
            {
                defenderBackups.Add(CreateArmy(armyInfo, true));
            }

            foreach (Army army in attackers)
            {
                army.init();
            }

            foreach (Army army in defenders)
            {
                army.init();
            }

            foreach (Army army in attackerBackups)
            {
                army.init();
            }

            foreach (Army army in defenderBackups)
            {
                army.init();
            }

            foreach (Army army in attackers)
            {
                if (army.isMain())
                {
                    army.PerformMainHeroSkill();
                }
            }

            foreach (Army army in defenders)
            {
                if (army.isMain())
                {
                    army.PerformMainHeroSkill();
                }
            }

            SetAutoRunSkill(autoRunSkill);
            AttachFormationEffects(attackers, attackerFormId);
            AttachFormationEffects(defenders, defenderFormId);
            AttachJuntuanEffects(attackers, attackerJuntuanBuildings);
            AttachJuntuanEffects(defenders, defenderJuntuanBuildings);

            // Sends FightStart and leaves the battle paused until Start is called.
            notifyBattleStart();
        }

        // 应用阵法效果
        private static void AttachFormationEffects(List<Army> armies, int formationId)
        {
            // A formation id of 0 or less means no formation.
            if (formationId > 0)
            {
                FormationCfg formation = FormationCfg.Get(formationId);
                // Each army gets its own effect instance from EffectManager, attached with the
                // army as both source and target. Two effects on five armies make ten instances.
                for (int i = 0, n = formation.effects.Count; i < n; i++)
                {
                    FormationEffectParams effectParams = formation.effects[i];
                    for (int j = 0, m = armies.Count; j < m; j++)
                    {
                        HeroEffect effect = Singleton<EffectManager>.Instance.GetEffect(effectParams.id, effectParams.args);
                        Army user = armies[j];
                        effect.attach(user, user);
                    }
                }
            }
        }

        // 应用军团科技效果
        private static void AttachJuntuanEffects(List<Army> armies, HashSet<int> buildings)
        {
            // Building ids with no config or an empty effect list are skipped. Otherwise each army
            // gets a fresh instance of every effect, as with formations.
            foreach (int buildIndex in buildings)
            {
                JunTuanUpgradeCfg cfg = JunTuanUpgradeCfg.Get(buildIndex);
                if (cfg == null || cfg.effects.Count == 0)
                {
                    continue;
                }
                for (int i = 0, n = cfg.effects.Count; i < n; i++)
                {
                    JunTuanEffect junTuanEffect = cfg.effects[i];
                    for (int j = 0, m = armies.Count; j < m; j++)
                    {
                        HeroEffect effect = Singleton<EffectManager>.Instance.GetEffect(junTuanEffect.effectId, junTuanEffect.effectParams);
                        Army user = armies[j];
                        effect.attach(user, user);
                    }
                }
            }
        }

        /// <summary>
        /// Records every live army's hp ratio before destroying it. An army at 300 of 1200 hp
        /// stores 0.25, and one with HpMax 0 stores 0. It then destroys and empties every army
        /// list, drops pending scripts and tickers, and stops the timer.
        /// </summary>
        void Clear()
        {
            foreach (Army attacker in attackers)
            {
                int hp = attacker.getHp();
                int totalHp = attacker.getValue(ArmyArgType.HpMax);

                if (totalHp != 0)
                {
                    attackerHpInfo[attacker.getTypeId()] = (float)hp / (float)totalHp;
                }
                else
                {
                    attackerHpInfo[attacker.getTypeId()] = 0;
                }
            }

            foreach (Army defender in defenders)
            {
                int hp = defender.getHp();
                int totalHp = defender.getValue(ArmyArgType.HpMax);

                if (totalHp != 0)
                {
                    defenderHpInfo[defender.getTypeId()] = (float)hp / (float)totalHp;
                }
                else
                {
                    defenderHpInfo[defender.getTypeId()] = 0;
                }
            }

            foreach (Army army in attackers)
            {
                army.Destroy();
            }
            attackers.Clear();
            foreach (Army army in defenders)
            {
                army.Destroy();
            }
            defenders.Clear();
            foreach (Army army in attackerBackups)
            {
                army.Destroy();
            }
            attackerBackups.Clear();
            foreach (Army army in defenderBackups)
            {
                army.Destroy();
            }
            defenderBackups.Clear();
            selfInBattleBackups.Clear();

            waitingSkillAttackers.Clear();
            waitingSkillDefenders.Clear();

            scripts.Clear();

            autoRunSkill = false;

            randNums = null;
            randIndex = 0;

            if (tickTimerId > 0)
            {
                TimeUtil.CancelCall(tickTimerId);
                tickTimerId = -1;
            }

            tickers.Clear();
            tickersToAdd.Clear();
            tickersToRemove.Clear();

            sceneId = 0;
        }

        /// <summary>
        /// Round-robin queues of each side's armies with an active skill. An army leaves its queue
        /// when it fires or dies, and a queue is refilled only once it is empty.
        /// </summary>
        BetterList<Army> waitingSkillAttackers = new BetterList<Army>();
        BetterList<Army> waitingSkillDefenders = new BetterList<Army>();
        /// <summary>
        /// Skips while paused, after the timer is cancelled, or when this frame has already ticked.
        /// Tickers run first, pending ticker changes are applied next, then armies, backups and
        /// skills, and the queued scripts are flushed last.
        /// </summary>
        private void onTickTimer(params object[] args)
        {
            if (lastPauseStartTime > 0 || tickTimerId <= 0 || UnityEngine.Time.frameCount == lastTickFrame)
            {
                return;
            }

            lastTickFrame = UnityEngine.Time.frameCount;

            float time = Battle.time;

            foreach (Ticker ticker in tickers)
            {
                // A ticker removed earlier in this same tick is not run again.
                if (tickersToRemove.Contains(ticker))
                {
                    continue;
                }

                ticker(time);
            }

            foreach (Ticker ticker in tickersToRemove)
            {
                tickers.Remove(ticker);
            }
            tickersToRemove.Clear();

            foreach (Ticker ticker in tickersToAdd)
            {
                tickers.Add(ticker);
            }
            tickersToAdd.Clear();

            Tick(time);
            TickBackups(time);
            CheckRunSkill();

            notifyScripts();
        }

        /// <summary>
        /// A timeout or a wiped-out side closes the battle before any army moves.
        /// </summary>
        private void Tick(float time)
        {
            if (checkEnd())
            {
                Close();
                return;
            }

            tickingArmys.Clear();
            foreach (Army army in attackers)
            {
                tickingArmys.Add(army);
            }
            foreach (Army army in defenders)
            {
                tickingArmys.Add(army);
            }

            for (int i = 0, n = tickingArmys.size; i < n; i++)
            {
                Army army = tickingArmys[i];
                // started and isDead are checked per army, so armies are skipped once the battle
                // stops or once they die earlier in the same pass.
                if (started && !army.isDead() && Singleton<BattleMgr>.Instance.IsInScene(army.Id))
                {
                    army.Tick(time);
                }
            }
        }

        /// <summary>
        /// Fires at most one skill from the opponent's queue, at most one from the player's queue
        /// when auto is on, and at most one from the player's summoned backups. That is up to three
        /// skills per tick.
        /// </summary>
        private void CheckRunSkill()
        {
            if (waitingSkillAttackers.size == 0)
            {
                for (int n = 0, m = attackers.Count; n < m; n++)
                {
                    Army next = attackers[n];
                    if (next.getActiveSkill() == null)
                    {
                        continue;
                    }

                    // Backups on the player's side stay out of the queues; they fire through
                    // selfInBattleBackups instead.
                    if (SelfIsAttacker && next.IsBackup)
                    {
                        continue;
                    }
                    waitingSkillAttackers.Add(next);
                }
            }
            if (waitingSkillDefenders.size == 0)
            {
                for (int n = 0, m = defenders.Count; n < m; n++)
                {
                    Army next = defenders[n];
                    if (next.getActiveSkill() == null)
                    {
                        continue;
                    }
                    if (!SelfIsAttacker && next.IsBackup)
                    {
                        continue;
                    }

                    waitingSkillDefenders.Add(next);
                }
            }

            // The opponent side always fires automatically. The first ready army in queue order
            // wins, and the others keep their place.
            BetterList<Army> waitings = SelfIsAttacker ? waitingSkillDefenders : waitingSkillAttackers;
            for (int i = 0, n = waitings.size; i < n; i++)
            {
                Army next = waitings[i];
                Skill skill = next.getActiveSkill();

                // No null check is needed here because the queues only hold armies that had an
                // active skill when they were filled.
                if (skill.IsReady())
                {
                    skill.run(null);
                    break;
                }
            }


            if (autoRunSkill)
            {
                waitings = SelfIsAttacker ? waitingSkillAttackers : waitingSkillDefenders;
                for (int i = 0, n = waitings.size; i < n; i++)
                {
                    Army next = waitings[i];
                    Skill skill = next.getActiveSkill();

                    if (skill.IsReady())
                    {
                        skill.run(null);
                        break;
                    }
                }
            }

            for (int i = 0, n = selfInBattleBackups.Count; i < n; i++)
            {
                Army army = selfInBattleBackups[i];
                Skill skill = army.getActiveSkill();
                if (skill != null && skill.IsReady())
                {
                    skill.run(null);
                    break;
                }
            }
        }

        private void TickBackups(float time)
        {
            CheckBackup();
        }

        /// <summary>
        /// Maps the army type to its class. Any other type gives null.
        /// </summary>
        private Army CreateArmy(BattleArmyInfo info, bool isBackup)
        {
            switch ((ArmyType) info.type)
            {
                case ArmyType.HERO:
                    return new HeroArmy(info, isBackup);
                case ArmyType.NPC:
                    return new NpcArmy(info, isBackup);
            }
            return null;
        }

        /// <summary>
        /// Returns a value from 0 to 9999 when it uses mRand. The start message list is used in
        /// order and wraps around. randNums is set by DoBattleStart and set to null by Clear, so
        /// this relies on a started battle.
        /// </summary>
        public int randProb()
        {
            if (randNums.Count == 0)
            {
                return mRand.Next(10000);
            }

            int r = randNums[randIndex++];
            if (randIndex >= randNums.Count)
            {
                randIndex = 0;
            }

            return r;
        }

        /// <summary>
        /// Scales a draw to 0..99; a draw of 4567 gives 45.
        /// </summary>
        public static int rand100()
        {
            return Singleton<Battle>.Instance.randProb() / 100;
        }

        /// <summary>
        /// Scales a draw to 0..max-1; a draw of 7500 with max 4 gives 3.
        /// </summary>
        public static int randNum(int max)
        {
            return Singleton<Battle>.Instance.randProb() * max / 10000;
        }

        /// <summary>
        /// Gives min up to max-1; randRange(2, 6) adds 2 to randNum(4).
        /// </summary>
        public static int randRange(int min, int max)
        {
            return randNum(max - min) + min;
        }

        public System.Random GetRandom()
        {
            return mRand;
        }

        /// <summary>
        /// Only ids from the start message count, so one call covers both sides.
        /// </summary>
        public bool isMainArmy(Army army)
        {
            return army.Id == attackerMainArmyId || army.Id == defenderMainArmyId;
        }

        /// <summary>
        /// Searches only the live side lists, so unsummoned backups are not found.
        /// </summary>
        public Army getArmy(int id)
        {
            Army army = getAttacker(id);
            if (army != null)
            {
                return army;
            }

            return getDefender(id);
        }

        public Army getAttacker(int id)
        {
            foreach (Army army in attackers)
            {
                if (army.Id == id)
                {
                    return army;
                }
            }

            return null;
        }

        public Army getDefender(int id)
        {
            foreach (Army army in defenders)
            {
                if (army.Id == id)
                {
                    return army;
                }
            }

            return null;
        }

        public bool isAttacker(int id)
        {
            return getAttacker(id) != null;
        }

        public bool isDefender(int id)
        {
            return getDefender(id) != null;
        }
        
        /// <summary>
        /// The side comes from membership in the live attackers list, so any army not in it is
        /// given the attackers as its enemies.
        /// </summary>
        public List<Army> getAllEnemy(Army army)
        {
            return isAttacker(army.Id) ? defenders : attackers;
        }

        public List<int> getAllEnemyIds(Army army)
        {
            List<Army> enemies = getAllEnemy(army);
            List<int> enemieIds = new List<int>();
            for (int i = 0, n = enemies.Count; i < n; i++)
            {
                enemieIds.Add(enemies[i].Id);
            }
            return enemieIds;
        }

        public List<Army> getAllFriends(Army army)
        {
            return isAttacker(army.Id) ? attackers : defenders;
        }

        public List<int> getAllFriendIds(Army army)
        {
            List<Army> friends = getAllFriends(army);
            List<int> friendIds = new List<int>();
            for (int i = 0, n = friends.Count; i < n; i++)
            {
                friendIds.Add(friends[i].Id);
            }
            return friendIds;
        }

        /// <summary>
        /// Unlike getAllEnemy, these pick the side from the army's own isAttacker and isDefender.
        /// </summary>
        public List<Army> getSelfBackups(Army army)
        {
            return army.isAttacker() ? attackerBackups : defenderBackups;
        }

        public List<Army> getEnemyBackups(Army army)
        {
            return army.isDefender() ? attackerBackups : defenderBackups;
        }

        /// <summary>
        /// Returns null when that side's main army is no longer on the field or there is none.
        /// </summary>
        public Army getFriendMainArmy(Army self)
        {
            if (self.isAttacker())
            {
                return FindFromArmies(attackers, attackerMainArmyId);
            }
            else
            {
                return FindFromArmies(defenders, defenderMainArmyId);
            }
        }

        public List<Army> getAllAttackers()
        {
            return attackers;
        }

        public List<Army> getAllDefenders()
        {
            return defenders;
        }

        /// <summary>
        /// Called when an army fires its active skill. It drops the army from its queue so the rest
        /// of the side gets a turn, and adds global cool time to every other same-side skill.
        /// Player-side backups take no part in this in either direction.
        /// </summary>
        public void onArmyActiveRunSkill(Army army)
        {
            if (army.IsBackup && army.isAttacker() == SelfIsAttacker)
            {
                return;
            }

            if (army.isAttacker())
            {
                waitingSkillAttackers.Remove(army);
                
                for (int i = 0, n = attackers.Count; i < n; i++)
                {
                    Army next = attackers[i];
                    if (next == army)
                    {
                        continue;
                    }

                    if (next.IsBackup && SelfIsAttacker)
                    {
                        continue;
                    }

                    Skill skill = next.getActiveSkill();
                    if (skill != null)
                    {
                        skill.AddGlobalCoolTime();
                    }
                }
            }
            else
            {
                waitingSkillDefenders.Remove(army);

                for (int i = 0, n = defenders.Count; i < n; i++)
                {
                    Army next = defenders[i];
                    if (next == army)
                    {
                        continue;
                    }

                    if (next.IsBackup && !SelfIsAttacker)
                    {
                        continue;
                    }

                    Skill skill = next.getActiveSkill();
                    if (skill != null)
                    {
                        skill.AddGlobalCoolTime();
                    }
                }
            }
        }

        /// <summary>
        /// Removes the dead army from every list and its hp entry drops to 0. Only non-backup
        /// deaths are counted for the result. CheckBackup runs straight away, so a mode-1 threshold
        /// is met on the same death.
        /// </summary>
        public void onArmyDie(Army army)
        {
            if (army.isAttacker())
            {
                waitingSkillAttackers.Remove(army);
                attackers.Remove(army);
                selfInBattleBackups.Remove(army);

                if (!army.IsBackup)
                {
                    attackerDeadNum++;
                }
                attackerHpInfo[army.getTypeId()] = 0;
            }
            else
            {
                waitingSkillDefenders.Remove(army);
                defenders.Remove(army);
                selfInBattleBackups.Remove(army);

                defenderHpInfo[army.getTypeId()] = 0;
                if (!army.IsBackup)
                {
                    defenderDeadNum++;
                }
            }

            army.Destroy();

            CheckBackup();
        }

        /// <summary>
        /// Moves backups in queue order onto the field until the side reaches ArmyMax or runs out.
        /// With 2 attackers and 4 backups, 3 are summoned and 1 waits. The return value tells mode
        /// 2 whether anything came in.
        /// </summary>
        private bool SummonAttackerBackup()
        {
            bool didSomething = false;

            while (attackerBackups.Count > 0 && attackers.Count < ArmyMax)
            {
                didSomething = true;

                Army army = attackerBackups[0];
                attackerBackups.RemoveAt(0);
                attackers.Add(army);
                if (SelfIsAttacker)
                {
                    selfInBattleBackups.Add(army);
                }

                // A summoned army starts with global cool time, so its skill cannot fire at once.
                Skill skill = army.getActiveSkill();
                if (skill != null)
                {
                    skill.AddGlobalCoolTime();
                }

                AddBackup backup = new AddBackup();
                backup.isAttacker = true;
                // The script carries a random free position and not the army's own PosIndex.
                FillHeroInfo(army, backup.info);
                backup.info.posIdex = (byte)RandAvailablePos(true);

                addScript(22, backup);
            }

            return didSomething;
        }

        private bool SummonDefenderBackup()
        {
            bool didSomething = false;

            while (defenderBackups.Count > 0 && defenders.Count < ArmyMax)
            {
                didSomething = true;

                Army army = defenderBackups[0];
                defenderBackups.RemoveAt(0);
                defenders.Add(army);
                if (!SelfIsAttacker)
                {
                    selfInBattleBackups.Add(army);
                }

                Skill skill = army.getActiveSkill();
                if (skill != null)
                {
                    skill.AddGlobalCoolTime();
                }

                AddBackup backup = new AddBackup();
                backup.isAttacker = false;
                FillHeroInfo(army, backup.info);
                backup.info.posIdex = (byte)RandAvailablePos(false);

                addScript(22, backup);
            }

            return didSomething;
        }

        /// <summary>
        /// Mode 1 with arg 2 does nothing while 3 attackers live; once 2 remain, it fills back to
        /// ArmyMax. Mode 2 with arg 30000 summons every 30 s of battle time. Its interval restarts
        /// only when a summon brought someone in.
        /// </summary>
        private void CheckBackup()
        {
            if (attackerBackupMode == 1)
            {
                // 一定人数
                if (attackers.Count <= attackerBackupArg)
                {
                    SummonAttackerBackup();
                }
            }
            else if (attackerBackupMode == 2)
            {
                // 一定时间后出现
                if (time - lastAttackerBackupTime >= attackerBackupArg / 1000f)
                {
                    if (SummonAttackerBackup())
                    {
                        lastAttackerBackupTime = time;
                    }
                }
            }


            if (defenderBackupMode == 1)
            {
                // 一定人数
                if (defenders.Count <= defenderBackupArg)
                {
                    SummonDefenderBackup();
                }
            }
            else if (defenderBackupMode == 2)
            {
                // 一定时间后出现
                if (time - lastDefenderBackupTime >= defenderBackupArg / 1000f)
                {
                    if (SummonDefenderBackup())
                    {
                        lastDefenderBackupTime = time;
                    }
                }
            }
        }

        /// <summary>
        /// Starts at a random position from 1 to posCount, then checks each position once, wrapping
        /// around, and returns the first one BattleMgr allows. With 6 positions and a start of 5,
        /// it checks 5, 6, 1, 2, 3, 4. It returns 0 when none is free.
        /// </summary>
        private int RandAvailablePos(bool attacker)
        {
            int posCount = BackupBattlePosCfg.GetAll().Count;
            int pos = randNum(posCount) + 1;
            for (int i = 1; i <= posCount; i++)
            {
                if (Singleton<BattleMgr>.Instance.CanBackupShowUp(pos, attacker))
                {
                    return pos;
                }
                pos++;
                if (pos > posCount)
                {
                    pos = 1;
                }
            }
            return 0;
        }

        /// <summary>
        /// Pauses so the battle clock and timer stay still until Start. FightStart goes straight to
        /// BattleMgr under id 1, and the scripts queue is emptied first so nothing queued earlier
        /// is sent.
        /// </summary>
        private void notifyBattleStart()
        {
            Pause();

            FightStart fightStart = new FightStart();
            fightStart.sceneId = sceneId;
            fightStart.attackerId = attackerRoleId;
            fightStart.totalTime = totalTime;
            fightStart.attackerFormId = attackerFormId;
            fightStart.defenderFormId = defenderFormId;

            foreach (Army attacker in attackers)
            {
                Hero hero = new Hero();
                FillHeroInfo(attacker, hero);
                fightStart.attackers.Add(hero);
            }
            foreach (Army defender in defenders)
            {
                Hero hero = new Hero();
                FillHeroInfo(defender, hero);
                fightStart.defenders.Add(hero);
            }
            foreach (Army attacker in attackerBackups)
            {
                Hero hero = new Hero();
                FillHeroInfo(attacker, hero);
                fightStart.attackerBackups.Add(hero);
            }
            foreach (Army defender in defenderBackups)
            {
                Hero hero = new Hero();
                FillHeroInfo(defender, hero);
                fightStart.defenderBackups.Add(hero);
            }

            // Main positions are only filled when a main id was given. That main army must then be
            // among the field armies.
            if (attackerMainArmyId >= 0)
            {
                fightStart.attackerMainPos = (byte)FindFromArmies(attackers, attackerMainArmyId).PosIndex;
            }

            if (defenderMainArmyId >= 0)
            {
                fightStart.defenderMainPos = (byte)FindFromArmies(defenders, defenderMainArmyId).PosIndex;
            }

            scripts.Clear();
            Singleton<BattleMgr>.Instance.OnBattleScript(1, fightStart);
        }

        /// <summary>
        /// Copies the values the view needs from the army into a Hero message.
        /// </summary>
        private static void FillHeroInfo(Army army, Hero hero)
        {
            hero.type = army.getArmyType();
            // max hp
            hero.hpMax = army.getValue(ArmyArgType.HpMax);
            // hp
            hero.hp = army.getHp();
            // shiqi
            hero.shiqi = army.getShiqi();
            hero.id = army.Id;
            // pos
            hero.posIdex = (byte)army.PosIndex;
            // speed
            hero.speed = army.getValue(ArmyArgType.Speed);
            // typeId
            hero.typeId = army.getTypeId();
            // name
            hero.name = army.GetName();
            // 普攻
            hero.normalAtkId = army.getNormalSkillId();
            // 普攻范围
            hero.normalAtkRange = army.getNormalSkill().getSkillRange();
            // 主动技能ID
            hero.activeSkillId = army.getActiveSkillId();
        }

        /// <summary>
        /// Messages stay queued until the next notifyScripts.
        /// </summary>
        public void addScript(int id, Marshal data)
        {
            scripts.Add(new KeyValuePair<int, Marshal>(id, data));
        }

        private int getArmyHp(int id)
        {
            Army army = getArmy(id);
            if (army == null)
            {
                return 0;
            }
            return army.getHp();
        }

        /// <summary>
        /// Sends queued messages in order only while a battle is started. Messages queued before
        /// Start or after Close stay pending until the list is next cleared.
        /// </summary>
        public void notifyScripts()
        {
            if (!started)
            {
                return;
            }

            if (scripts.Count > 0)
            {
                foreach (KeyValuePair<int, Marshal> scriptMessage in scripts)
                {
                    Singleton<BattleMgr>.Instance.OnBattleScript(scriptMessage.Key, scriptMessage.Value);
                }

                scripts.Clear();
            }
        }

        /// <summary>
        /// Unlike isEnd, this also ends the battle on timeout; only Tick uses it.
        /// </summary>
        protected bool checkEnd()
        {
            if (time >= timeoutTime)
            {
                return true;
            }

            return attackers.Count == 0 || defenders.Count == 0;
        }

        public bool isEnd()
        {
            return attackers.Count == 0 || defenders.Count == 0;
        }

        /// <summary>
        /// Reads a backup position from config and mirrors it through the origin for the defender,
        /// so (3, -2) becomes (-3, 2).
        /// </summary>
        protected Pos getPosByIndex(int index, bool attacker)
        {
            Pos pos = new Pos();
            BackupBattlePosCfg cfg = BackupBattlePosCfg.Get(index);
            pos.x = (float)cfg.x;
            pos.y = (float)cfg.y;

            if (!attacker)
            {
                pos.x = -pos.x;
                pos.y = -pos.y;
            }
            
            return pos;
        }

        /// <summary>
        /// Removes only the first army with the id.
        /// </summary>
        private static void RemoveFromArmies(List<Army> armies, int id)
        {
            for (int i = 0; i < armies.Count; i++)
            {
                Army army = armies[i];
                if (army.Id == id)
                {
                    armies.RemoveAt(i);
                    return;
                }
            }
        }

        private static Army FindFromArmies(List<Army> armies, int id)
        {
            for (int i = 0; i < armies.Count; i++)
            {
                Army army = armies[i];
                if (army.Id == id)
                {
                    return army;
                }
            }

            return null;
        }


    }

}
