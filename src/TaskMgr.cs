/*
 * Keeps the client-side copy of the player's tasks, grouped by config type into sign, achievement,
 * upgrade, newbie, recharge and mission collections, and turns that state into hint flags for the
 * main panel. Init must run first: it subscribes to the server task messages and the session-close
 * event, and builds two lookup tables from TaskCfg. Server messages then fill or patch the
 * collections. Whenever a task reaches progressMax while unrewarded, its id goes into a
 * per-category set, and the Update*Hint methods report through RoleEvent.updateHint whether each
 * set has any entries. Reward claims go out through AcceptReward, and the reply opens the reward
 * panel.
 */
using UnityEngine;
using System.Collections.Generic;
using task.msg;
using cfg;
using Net;
using System;

public class TaskMgr : Singleton<TaskMgr>
{
    /// <summary>
    /// Holds the single sign-in task, or null when none is known. Each sign task in a full sync or
    /// an add replaces it, so only the last one seen is kept.
    /// </summary>
    private TaskInfo mSignReward; // 签到奖励
    private readonly List<TaskInfo> mListAchievement = new List<TaskInfo>(); // 成就
    private readonly List<TaskInfo> mListUpgradeReward = new List<TaskInfo>(); // 进度奖励
    private readonly List<TaskInfo> mListNewbieReward = new List<TaskInfo>(); // 新手奖励
    private readonly List<TaskInfo> mListRechargeReward = new List<TaskInfo>(); // 充值奖励
    private readonly List<TaskInfo> mListMissionReward = new List<TaskInfo>(); // 任务奖励
    /// <summary>
    /// Maps a config flag to the TaskCfg ids that share it, sorted in Init by level and then by id.
    /// GetMaxLevel, GetNextLevelId and GetPrevLevelId walk this chain to move a task between
    /// levels. It is built from config and is not cleared on session close.
    /// </summary>
    private readonly Dictionary<int, List<int>> mDicTaskSort = new Dictionary<int, List<int>>();
    /// <summary>
    /// Maps a config type to its TaskCfg ids, sorted by id, for GetTaskTypeIdsByType.
    /// </summary>
    private readonly Dictionary<int, List<int>> mDicTypeTask = new Dictionary<int, List<int>>();
    /// <summary>
    /// Keyed by server task id and filled by full sync and add. OnSRemoveTask does not delete from
    /// it; only OnCloseSession empties it.
    /// </summary>
    private readonly Dictionary<long, TaskInfo> mDicTaskInfo = new Dictionary<long, TaskInfo>(); // 所有任务信息

    /// <summary>
    /// Each set holds the ids of one category's claimable tasks, meaning progress has reached
    /// progressMax and the reward is not taken. The set counts drive the hints, and because they
    /// are sets, adding the same id again leaves the count unchanged.
    /// </summary>
    private readonly HashSet<long> signs = new HashSet<long>();
    private readonly HashSet<long> upgrades = new HashSet<long>();
    private readonly HashSet<long> achivements = new HashSet<long>();
    private readonly HashSet<long> newbies = new HashSet<long>();
    private readonly HashSet<long> recharges = new HashSet<long>();
    private readonly HashSet<long> missions = new HashSet<long>();

    public TaskMgr()
    {

    }

    public List<TaskInfo> ListAchievement { get { return mListAchievement; } }
    public TaskInfo SignReward { get { return mSignReward; } }
    public List<TaskInfo> ListUpgradeReward { get { return mListUpgradeReward; } }
    public List<TaskInfo> ListNewbieReward { get { return mListNewbieReward; } }
    public List<TaskInfo> ListRechargeReward { get { return mListRechargeReward; } }
    public List<TaskInfo> ListMissionReward { get { return mListMissionReward; } }
    /// <summary>
    /// Counts only newbie tasks that can be claimed now, not all newbie tasks.
    /// </summary>
    public int CanAcceptNewbieRewardCount { get { return newbies.Count; } }
    /// <summary>
    /// Written by OnSAllTasks and checkNewbieFinished. It is true when no newbie task in the list
    /// is unrewarded, which includes an empty list.
    /// </summary>
    public bool IsNewbieFinished { get; protected set; }
    public bool IsRechargeFinished { get; protected set; }
    /// <summary>
    /// Every newbie sync overwrites this value, so it holds the progress of the last newbie task
    /// processed.
    /// </summary>
    public int NewbieProgress { get; protected set; }
    public int RechargeProgress { get; protected set; }

    /// <summary>
    /// Handlers are attached with += and config ids are appended to the lists. A second call would
    /// therefore register every handler twice and put duplicate ids into both tables.
    /// </summary>
    public void Init ()
    {
        SAllTasks.handler += OnSAllTasks;
        SSyncTaskProgress.handler += OnSSyncTaskProgress;
        STaskLevelUp.handler += OnSTaskLevelUp;
        SAddTask.handler += OnSAddTask;
        SRemoveTask.handler += OnSRemoveTask;
        SGetTaskReward.handler += OnSGetTaskReward;


        OnlineEvent.OnCloseSession += OnCloseSession;


        // 充值相关的
        RechargeProgress = 0;

        // 新手礼包
        NewbieProgress = 0;

        // 生成任务序列表
        foreach (var item in TaskCfg.GetAll())
        {
            // Files each config entry's id under both its flag and its type, creating the list the
            // first time a key is seen.
            if (!mDicTaskSort.ContainsKey(item.Value.flag))
            {
                mDicTaskSort[item.Value.flag] = new List<int>();
            }

            mDicTaskSort[item.Value.flag].Add(item.Value.id);

            if (!mDicTypeTask.ContainsKey(item.Value.type))
            {
                mDicTypeTask[item.Value.type] = new List<int>();
            }

            mDicTypeTask[item.Value.type].Add(item.Value.id);
        }

        // Sorting by level puts each flag's highest level last, which GetMaxLevel reads, and
        // places the next level right after each id for GetNextLevelId. Example: ids 1003 (level
        // 2), 1001 (level 1) and 1002 (level 1) sort to 1001, 1002, 1003, with ties broken by id.
        foreach (var kv in mDicTaskSort)
        {
            kv.Value.Sort(new TaskLevelCompare());
        }

        foreach (var kv in mDicTypeTask)
        {
            kv.Value.Sort(new TaskIdCompare());
        }
    }

    /// <summary>
    /// Drops all per-player task state so that the next session starts empty. The finished flags
    /// and the progress values keep their old values, and no hint is re-sent here.
    /// </summary>
    void OnCloseSession ()
    {
        mListAchievement.Clear();
        mListUpgradeReward.Clear();
        mListNewbieReward.Clear();
        mListRechargeReward.Clear();
        mListMissionReward.Clear();

        mSignReward = null;
        mDicTaskInfo.Clear();

        signs.Clear();
        upgrades.Clear();
        achivements.Clear();
        newbies.Clear();
        recharges.Clear();
        missions.Clear();
    }

    /// <summary>
    /// 得到最大限制级id
    /// </summary>
    public int GetMaxLevel (int flag)
    {
        // Reads the flag's chain as sorted by level, so its last entry has the highest level. An
        // unknown flag or an empty chain returns -1, and a non-negative level is never below that.
        List<int> sorts;
        mDicTaskSort.TryGetValue(flag, out sorts);
        if (sorts == null)
        {
            return -1;
        }

        if (sorts.Count == 0)
        {
            return -1;
        }
        return TaskCfg.Get(sorts[sorts.Count - 1]).level;
    }

    /// <summary>
    /// 提供UI刷新用
    /// </summary>
    public List<int> GetTaskTypeIdsByType (int type)
    {
        // The indexer throws KeyNotFoundException for a type that has no config entries. It
        // returns the table's own list, so a caller that changes the list also changes the table.
        return mDicTypeTask[type];
    }

    // 初始化
    private void OnSAllTasks (SAllTasks msg)
    {
        // Both flags start as true, and any unrewarded newbie or recharge task in the message
        // turns its flag to false.
        IsNewbieFinished = true;
        IsRechargeFinished = true;

        // Only the lists are rebuilt from the message. The claimable-id sets and mDicTaskInfo keep
        // whatever they held before, and OnCloseSession empties them.
        mListAchievement.Clear();
        mListUpgradeReward.Clear();
        mListNewbieReward.Clear();
        mListRechargeReward.Clear();
        mListMissionReward.Clear();

        foreach (TaskInfo item in msg.tasks)
        {
            // Each task is sorted by the type of its TaskCfg entry. A type that the switch does
            // not list is stored only in mDicTaskInfo.
            mDicTaskInfo[item.taskId] = item;
            TaskCfg taskCfg = TaskCfg.Get(item.taskTypeId);

            switch (taskCfg.type)
            {
                case (int)task.type.SUCCESS:
                    mListAchievement.Add(item);
                    // Claimable means the reward target is met and the reward is still open. For
                    // example, progress 5 of 5 with rewarded false enters the set, while 5 of 5
                    // with rewarded true does not.
                    if (item.progress >= item.progressMax && !item.rewarded)
                    {
                        achivements.Add(item.taskId);
                    }
                    break;
                case (int)task.type.SIGN:
                    mSignReward = item;
                    if (item.progress >= item.progressMax && !item.rewarded)
                    {
                        signs.Add(item.taskId);
                    }
                    break;
                case (int)task.type.UPGRADE:
                    mListUpgradeReward.Add(item);
                    if (item.progress >= item.progressMax && !item.rewarded)
                    {
                        upgrades.Add(item.taskId);
                    }
                    break;
                case (int)task.type.NEWBIE:
                    mListNewbieReward.Add(item);
                    if (!item.rewarded)
                    {
                        IsNewbieFinished = false;
                    }
                    // Ends up as the progress of the last newbie task in message order.
                    NewbieProgress = item.progress;
                    if (item.progress >= item.progressMax && !item.rewarded)
                    {
                        newbies.Add(item.taskId);
                    }
                    break;
                case (int)task.type.RECHARGE:
                    mListRechargeReward.Add(item);
                    if (!item.rewarded)
                    {
                        IsRechargeFinished = false;
                    }
                    RechargeProgress = item.progress;
                    if (item.progress >= item.progressMax && !item.rewarded)
                    {
                        recharges.Add(item.taskId);
                    }
                    break;
                case (int)task.type.MAIN:
                case (int)task.type.EVERYDAY:
                    mListMissionReward.Add(item);
                    if (item.progress >= item.progressMax && !item.rewarded)
                    {
                        missions.Add(item.taskId);
                    }
                    break;
            }
        }

        // Each of these calls except the mission one also runs UpdateRewardHint, so the combined
        // reward hint is recomputed several times; the last call leaves the final state.
        UpdateSignHint();
        UpdateUpgradeHint();
        UpdateAchivementHint();
        UpdateNewbieHint();
        UpdateRechargeHint();
        UpdateMissionHint();
    }

    // 任务进度改变 （消耗改变次数， 升级目标改变， 探索目标改变）
    private void OnSSyncTaskProgress (SSyncTaskProgress msg)
    {
        // Searches the categories in a fixed order (achievement, sign, upgrade, newbie, recharge,
        // mission) and stops at the first matching task id. An unknown id is ignored and raises no
        // event. This handler only ever adds to the sets, so lower progress does not withdraw an
        // id that is already claimable.
        foreach (TaskInfo item in mListAchievement)
        {
            if (item.taskId == msg.taskId)
            {
                item.progress = msg.progress;
                if (item.progress >= item.progressMax && !item.rewarded)
                {
                    achivements.Add(item.taskId);
                    UpdateAchivementHint();
                }

                // The event fires whether or not the task became claimable, so listeners see every
                // progress change of a known task.
                if (TaskEvent.OnSyncTaskProgress != null) TaskEvent.OnSyncTaskProgress(msg.taskId);
                return;
            }
        }

        // The sign task is checked after the achievements and before the other categories.
        if (mSignReward != null && mSignReward.taskId == msg.taskId)
        {
            mSignReward.progress = msg.progress;
            if (mSignReward.progress >= mSignReward.progressMax && !mSignReward.rewarded)
            {
                signs.Add(mSignReward.taskId);
                UpdateSignHint();
            }

            if (TaskEvent.OnSyncTaskProgress != null) TaskEvent.OnSyncTaskProgress(msg.taskId);
            return;
        }

        foreach (TaskInfo item in mListUpgradeReward)
        {
            if (item.taskId == msg.taskId)
            {
                item.progress = msg.progress;
                if (item.progress >= item.progressMax && !item.rewarded)
                {
                    upgrades.Add(item.taskId);
                    UpdateUpgradeHint();
                }

                if (TaskEvent.OnSyncTaskProgress != null) TaskEvent.OnSyncTaskProgress(msg.taskId);
                return;
            }
        }

        foreach (TaskInfo item in mListNewbieReward)
        {
            if (item.taskId == msg.taskId)
            {
                item.progress = msg.progress;
                // Makes NewbieProgress follow the newbie task that just changed.
                NewbieProgress = item.progress;
                if (item.progress >= item.progressMax && !item.rewarded)
                {
                    newbies.Add(item.taskId);
                    UpdateNewbieHint();
                }

                if (TaskEvent.OnSyncTaskProgress != null) TaskEvent.OnSyncTaskProgress(msg.taskId);
                return;
            }
        }

        foreach (TaskInfo item in mListRechargeReward)
        {
            if (item.taskId == msg.taskId)
            {
                item.progress = msg.progress;
                // Makes RechargeProgress follow the recharge task that just changed.
                RechargeProgress = item.progress;
                if (item.progress >= item.progressMax && !item.rewarded)
                {
                    recharges.Add(item.taskId);
                    UpdateRechargeHint();
                }

                if (TaskEvent.OnSyncTaskProgress != null) TaskEvent.OnSyncTaskProgress(msg.taskId);
                return;
            }
        }

        foreach (TaskInfo item in mListMissionReward)
        {
            if (item.taskId == msg.taskId)
            {
                item.progress = msg.progress;
                if (item.progress >= item.progressMax && !item.rewarded)
                {
                    missions.Add(item.taskId);
                    UpdateMissionHint();
                }

                if (TaskEvent.OnSyncTaskProgress != null) TaskEvent.OnSyncTaskProgress(msg.taskId);
                return;
            }
        }
    }

    // 任务升级
    private void OnSTaskLevelUp (STaskLevelUp msg)
    {
        // Handles the first match across the categories. Below the chain's top level, the task
        // switches to the next config id in its flag chain and its reward reopens; at the top
        // level it stays and is marked rewarded. Example: in a chain with levels 1, 2 and 3, a
        // level-2 task becomes the level-3 id with rewarded false, and a level-3 task keeps its id
        // and becomes rewarded. Progress and progressMax are always taken from the message.
        foreach (TaskInfo item in mListAchievement)
        {
            if (item.taskId == msg.oldId)
            {
                TaskCfg taskCfg = TaskCfg.Get(item.taskTypeId);
                if (taskCfg.level < GetMaxLevel(taskCfg.flag))
                {
                    item.taskTypeId = GetNextLevelId(item.taskTypeId);
                    item.rewarded = false;
                }
                else
                {
                    item.rewarded = true;
                }

                item.progress = msg.progress;
                item.progressMax = msg.progressMax;

                // The old id leaves the claimable set without a new progress check. It returns
                // only through a later progress sync, even if msg.progress already meets the new
                // max.
                achivements.Remove(msg.oldId);
                UpdateAchivementHint();

                if (TaskEvent.OnTaskLevelUp != null) TaskEvent.OnTaskLevelUp(msg.oldId);
                return;
            }
        }

        if (mSignReward != null && mSignReward.taskId == msg.oldId)
        {
            TaskCfg taskCfg = TaskCfg.Get(mSignReward.taskTypeId);
            if (taskCfg.level < GetMaxLevel(taskCfg.flag))
            {
                mSignReward.taskTypeId = GetNextLevelId(mSignReward.taskTypeId);
                mSignReward.rewarded = false;
            }
            else
            {
                mSignReward.rewarded = true;
            }

            mSignReward.progress = msg.progress;
            mSignReward.progressMax = msg.progressMax;

            signs.Remove(msg.oldId);
            UpdateSignHint();

            if (TaskEvent.OnTaskLevelUp != null) TaskEvent.OnTaskLevelUp(msg.oldId);
            return;
        }

        foreach (TaskInfo item in mListUpgradeReward)
        {
            if (item.taskId == msg.oldId)
            {
                TaskCfg taskCfg = TaskCfg.Get(item.taskTypeId);
                if (taskCfg.level < GetMaxLevel(taskCfg.flag))
                {
                    item.taskTypeId = GetNextLevelId(item.taskTypeId);
                    item.rewarded = false;
                }
                else
                {
                    item.rewarded = true;
                }

                item.progress = msg.progress;
                item.progressMax = msg.progressMax;

                upgrades.Remove(msg.oldId);
                UpdateUpgradeHint();

                if (TaskEvent.OnTaskLevelUp != null) TaskEvent.OnTaskLevelUp(msg.oldId);
                return;
            }
        }

        foreach (TaskInfo item in mListNewbieReward)
        {
            if (item.taskId == msg.oldId)
            {
                TaskCfg taskCfg = TaskCfg.Get(item.taskTypeId);
                if (taskCfg.level < GetMaxLevel(taskCfg.flag))
                {
                    item.taskTypeId = GetNextLevelId(item.taskTypeId);
                    item.rewarded = false;
                }
                else
                {
                    item.rewarded = true;
                }

                item.progress = msg.progress;
                item.progressMax = msg.progressMax;


                newbies.Remove(msg.oldId);
                UpdateNewbieHint();

                if (TaskEvent.OnTaskLevelUp != null) TaskEvent.OnTaskLevelUp(msg.oldId);

                // Runs after the event has fired, so OnTaskLevelUp listeners still read the
                // previous IsNewbieFinished value.
                checkNewbieFinished();
                return;
            }
        }

        foreach (TaskInfo item in mListRechargeReward)
        {
            if (item.taskId == msg.oldId)
            {
                TaskCfg taskCfg = TaskCfg.Get(item.taskTypeId);
                if (taskCfg.level < GetMaxLevel(taskCfg.flag))
                {
                    item.taskTypeId = GetNextLevelId(item.taskTypeId);
                    item.rewarded = false;
                }
                else
                {
                    item.rewarded = true;
                }

                item.progress = msg.progress;
                item.progressMax = msg.progressMax;

                recharges.Remove(msg.oldId);
                UpdateRechargeHint();

                if (TaskEvent.OnTaskLevelUp != null) TaskEvent.OnTaskLevelUp(msg.oldId);

                // Runs after the event has fired, so listeners still read the previous
                // IsRechargeFinished value.
                checkRechargeFinished();
                return;
            }
        }

        foreach (TaskInfo item in mListMissionReward)
        {
            if (item.taskId == msg.oldId)
            {
                TaskCfg taskCfg = TaskCfg.Get(item.taskTypeId);
                if (taskCfg.level < GetMaxLevel(taskCfg.flag))
                {
                    item.taskTypeId = GetNextLevelId(item.taskTypeId);
                    item.rewarded = false;
                }
                else
                {
                    item.rewarded = true;
                }

                item.progress = msg.progress;
                item.progressMax = msg.progressMax;

                missions.Remove(msg.oldId);
                UpdateMissionHint();

                if (TaskEvent.OnTaskLevelUp != null) TaskEvent.OnTaskLevelUp(msg.oldId);
                return;
            }
        }
    }

    // 添加任务
    private void OnSAddTask (SAddTask msg)
    {
        // Stores the task by id, then files it by the type of its config entry.
        mDicTaskInfo[msg.task.taskId] = msg.task;
        TaskCfg taskCfg = TaskCfg.Get(msg.task.taskTypeId);

        // Unlike the full sync, the claimable check here does not look at rewarded, and the newbie
        // and recharge branches leave the finished flags and progress values as they are.
        switch (taskCfg.type)
        {
            case (int)task.type.SIGN:
                mSignReward = msg.task;

                // OnAddTask is raised only for sign tasks, and before the hint update.
                if (TaskEvent.OnAddTask != null) TaskEvent.OnAddTask(msg.task.taskId);

                if (msg.task.progress >= msg.task.progressMax)
                {
                    signs.Add(msg.task.taskId);
                    UpdateSignHint();
                }
                break;
            case (int)task.type.SUCCESS:
                mListAchievement.Add(msg.task);
                if (msg.task.progress >= msg.task.progressMax)
                {
                    achivements.Add(msg.task.taskId);
                    UpdateAchivementHint();
                }
                break;
            case (int)task.type.UPGRADE:
                mListUpgradeReward.Add(msg.task);
                if (msg.task.progress >= msg.task.progressMax)
                {
                    upgrades.Add(msg.task.taskId);
                    UpdateUpgradeHint();
                }
                break;
            case (int)task.type.NEWBIE:
                mListNewbieReward.Add(msg.task);
                if (msg.task.progress >= msg.task.progressMax)
                {
                    newbies.Add(msg.task.taskId);
                    UpdateNewbieHint();
                }
                break;
            case (int)task.type.RECHARGE:
                mListRechargeReward.Add(msg.task);
                if (msg.task.progress >= msg.task.progressMax)
                {
                    recharges.Add(msg.task.taskId);
                    UpdateRechargeHint();
                }
                break;
            case (int)task.type.MAIN:
            case (int)task.type.EVERYDAY:
                mListMissionReward.Add(msg.task);
                if (msg.task.progress >= msg.task.progressMax)
                {
                    missions.Add(msg.task.taskId);
                    UpdateMissionHint();
                }
                break;
        }
    }

    // 删除任务
    private void OnSRemoveTask (SRemoveTask msg)
    {
        // Checks the sign task first, then achievements, upgrades, newbie, recharge and missions,
        // stopping at the first match. OnRemoveTask is raised only for the sign task, and it fires
        // before the task's state is cleared.
        if (mSignReward != null && mSignReward.taskId == msg.taskId)
        {
            if (TaskEvent.OnRemoveTask != null) TaskEvent.OnRemoveTask(msg.taskId);
            signs.Remove(mSignReward.taskId);
            UpdateSignHint();
            mSignReward = null;
            return;
        }

        foreach (TaskInfo item in mListAchievement)
        {
            if (item.taskId == msg.taskId)
            {
                // Removing from the list inside its own foreach is safe here only because the loop
                // returns at once, so the enumerator never moves again. The same holds for each
                // branch below.
                mListAchievement.Remove(item);
                achivements.Remove(item.taskId);
                UpdateAchivementHint();
                return;
            }
        }

        foreach (TaskInfo item in mListUpgradeReward)
        {
            if (item.taskId == msg.taskId)
            {
                mListUpgradeReward.Remove(item);
                upgrades.Remove(item.taskId);
                UpdateUpgradeHint();
                return;
            }
        }

        foreach (TaskInfo item in mListNewbieReward)
        {
            if (item.taskId == msg.taskId)
            {
                mListNewbieReward.Remove(item);
                newbies.Remove(item.taskId);
                UpdateNewbieHint();
                return;
            }
        }

        foreach (TaskInfo item in mListRechargeReward)
        {
            if (item.taskId == msg.taskId)
            {
                mListRechargeReward.Remove(item);
                recharges.Remove(item.taskId);
                UpdateRechargeHint();
                return;
            }
        }

        foreach (TaskInfo item in mListMissionReward)
        {
            if (item.taskId == msg.taskId)
            {
                mListMissionReward.Remove(item);
                missions.Remove(item.taskId);
                UpdateMissionHint();
                return;
            }
        }
    }

    public int GetNextLevelId (int taskTypeId)
    {
        // The indexer needs the id's flag to have a chain, which Init builds for every config
        // entry.
        List<int> sorts = mDicTaskSort[TaskCfg.Get(taskTypeId).flag];
        for (int i = 0; i < sorts.Count; i++)
        {
            if (sorts[i] == taskTypeId)
            {
                // Returns the entry after taskTypeId, which is the next higher level or the same
                // level with a larger id. Callers first check that level < GetMaxLevel, which
                // means a higher entry exists after this one. Example: in the chain 1001, 1002,
                // 1003, the id 1002 gives 1003. An id that is not in the chain gives -1.
                return sorts[i + 1];
            }
        }
        return -1;
    }

    public int GetPrevLevelId (int taskTypeId)
    {
        List<int> sorts = mDicTaskSort[TaskCfg.Get(taskTypeId).flag];
        // Starts at index 1, so the first id in a chain finds no match and gives -1, since it has
        // no predecessor.
        for (int i = 1; i < sorts.Count; i++)
        {
            if (sorts[i] == taskTypeId)
            {
                return sorts[i - 1];
            }
        }
        return -1;
    }

    public TaskInfo GetTaskInfo (long taskId)
    {
        // Throws KeyNotFoundException for an id not received since the last session close.
        return mDicTaskInfo[taskId];
    }
    /// <summary>
    /// 请求领取任务奖励
    /// </summary>
    public void AcceptReward (long taskId)
    {
        // Only sends the claim request. The claimable sets and the hints change later, through the
        // level-up or remove messages.
        CGetTaskReward msg = new CGetTaskReward();
        msg.taskId = taskId;
        OnlineMgr.Ins.Send(msg, typeof(SGetTaskReward));
    }

    public void UpdateRewardHint ()
    {
        // With no listener, nothing is reported at all.
        if (RoleEvent.updateHint != null)
        {
            // Sums five categories; claimable missions are not part of the combined reward hint.
            int count = signs.Count + upgrades.Count + achivements.Count + newbies.Count + recharges.Count;
            if (count > 0)
            {
                RoleEvent.updateHint(MainPanel.HintType.RewardHint, true);
            }
            else
            {
                RoleEvent.updateHint(MainPanel.HintType.RewardHint, false);
            }
        }
    }

    public void UpdateSignHint ()
    {
        // Each per-category hint sends its own flag only when a listener exists, but always
        // recomputes the combined reward hint afterwards.
        if (RoleEvent.updateHint != null)
        {
            if (signs.Count > 0)
            {
                RoleEvent.updateHint(MainPanel.HintType.SignHint, true);
            }
            else
            {
                RoleEvent.updateHint(MainPanel.HintType.SignHint, false);
            }
        }

        UpdateRewardHint();
    }

    public void UpdateUpgradeHint ()
    {
        if (RoleEvent.updateHint != null)
        {
            if (upgrades.Count > 0)
            {
                RoleEvent.updateHint(MainPanel.HintType.UpgradeHint, true);
            }
            else
            {
                RoleEvent.updateHint(MainPanel.HintType.UpgradeHint, false);
            }
        }

        UpdateRewardHint();
    }

    public void UpdateAchivementHint ()
    {
        if (RoleEvent.updateHint != null)
        {
            if (achivements.Count > 0)
            {
                RoleEvent.updateHint(MainPanel.HintType.AchievementHint, true);
            }
            else
            {
                RoleEvent.updateHint(MainPanel.HintType.AchievementHint, false);
            }
        }

        UpdateRewardHint();
    }

    public void UpdateNewbieHint ()
    {
        if (RoleEvent.updateHint != null)
        {
            // Newbie state drives two flags, NewbieHint and MainNewbieHint, which are always set
            // together.
            if (newbies.Count > 0)
            {
                RoleEvent.updateHint(MainPanel.HintType.NewbieHint, true);
                RoleEvent.updateHint(MainPanel.HintType.MainNewbieHint, true);
            }
            else
            {
                RoleEvent.updateHint(MainPanel.HintType.NewbieHint, false);
                RoleEvent.updateHint(MainPanel.HintType.MainNewbieHint, false);
            }
        }

        UpdateRewardHint();
    }

    public void UpdateRechargeHint ()
    {
        if (RoleEvent.updateHint != null)
        {
            if (recharges.Count > 0)
            {
                RoleEvent.updateHint(MainPanel.HintType.RechargeHint, true);
            }
            else
            {
                RoleEvent.updateHint(MainPanel.HintType.RechargeHint, false);
            }
        }

        UpdateRewardHint();
    }

    public void UpdateMissionHint ()
    {
        // Unlike the other hint methods, this one does not recompute the combined reward hint.
        if (RoleEvent.updateHint != null)
        {
            if (missions.Count > 0)
            {
                RoleEvent.updateHint(MainPanel.HintType.MissionHint, true);
            }
            else
            {
                RoleEvent.updateHint(MainPanel.HintType.MissionHint, false);
            }
        }
    }

    public bool HasMission ()
    {
        // True when at least one mission task is claimable.
        return missions.Count > 0;
    }

    #region  领取奖励

    private void OnSGetTaskReward (SGetTaskReward msg)
    {
        // Turns the reply's drop detail into item descriptions and shows them in the general
        // reward panel. The task state itself is updated by the other server messages.
        List<ItemMgr.ItemDescInfo> rewardDescInfo = ItemMgr.Instance.GetDropDetailInfo(msg.dropDetail);

        GeneralRewardPanel.RewardContext context = new GeneralRewardPanel.RewardContext();
        context.listItemDescInfo = rewardDescInfo;
        ViewManager.GetInstance().ShowView<GeneralRewardPanel>(-1, context, false);
    }

    #endregion

    private void checkNewbieFinished ()
    {
        // Recomputes from the whole list: true for an empty list, and false at the first
        // unrewarded task.
        IsNewbieFinished = true;
        foreach (TaskInfo item in mListNewbieReward)
        {
            if (!item.rewarded)
            {
                IsNewbieFinished = false;
                return;
            }
        }
    }

    private void checkRechargeFinished ()
    {
        // Same rule for recharge tasks: true for an empty list, and false at the first unrewarded
        // task.
        IsRechargeFinished = true;
        foreach (TaskInfo item in mListRechargeReward)
        {
            if (!item.rewarded)
            {
                IsRechargeFinished = false;
                return;
            }
        }
    }

    /// <summary>
    /// Orders config ids by level and then by id. Only the sign of the difference matters to
    /// List.Sort. Every id must exist in TaskCfg.
    /// </summary>
    private sealed class TaskLevelCompare : IComparer<int>
    {
        public int Compare (int x, int y)
        {
            TaskCfg xCfg = TaskCfg.Get(x);
            TaskCfg yCfg = TaskCfg.Get(y);
            if (xCfg.level != yCfg.level)
            {
                return xCfg.level - yCfg.level;
            }
            return xCfg.id - yCfg.id;
        }
    }

    /// <summary>
    /// Orders config ids by the id stored in their TaskCfg entry, which is looked up for every
    /// comparison.
    /// </summary>
    private sealed class TaskIdCompare : IComparer<int>
    {
        public int Compare (int x, int y)
        {
            TaskCfg xCfg = TaskCfg.Get(x);
            TaskCfg yCfg = TaskCfg.Get(y);
            return xCfg.id - yCfg.id;
        }
    }
}
