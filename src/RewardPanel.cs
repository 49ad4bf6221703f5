/*
 * Runs a five-tab reward screen over task data held by TaskMgr: a sign-in grid, plus upgrade,
 * achievement, newbie and recharge lists. Awake binds prefab children by path and onInit records
 * the tab positions. onShow then captions and packs the tabs, clears the per-page fill flags,
 * subscribes to task and hint events, and opens one tab through OnClickRewardButton. Each page's
 * fill method rebuilds its page only while its mFilled flag is clear, and the list pages give a
 * per-cell fill callback to a UIScrollPanel2. Task events then patch single cells or sign grids in
 * place, and every claim button passes its attached task id to TaskMgr.AcceptReward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using cfg;
using task.msg;
using battlelogic;

/// <summary>
/// Tab indices 0 to 4 are shared by fillRewardButtons, onShow's param and OnClickRewardButton: 0 is
/// sign, 1 upgrade, 2 achievement, 3 newbie and 4 recharge. OnUpdateHint also picks tabs by
/// position in m_tabs. Changing the tab order or these numbers means updating all of these places
/// together.
/// </summary>
public class RewardPanel : View
{
    /// <summary>
    /// These are text ids passed to Utils.GetString in fillRewardButtons. The string that comes
    /// back is used as the tab button's normal sprite name, not as label text.
    /// </summary>
    private const int TXT_SIGN_CAPTION = 514;
    private const int TXT_UPGRADE_CAPTION = 515;
    private const int TXT_ACHIEVEMENT_CAPTION = 516;
    private const int TXT_NEWBIE_CAPTION = 522;
    private const int TXT_RECHARGE_CAPTION = 523;

    /// <summary>
    /// Holds the task type id attached to the sign grid that selectSignGrid last selected. The sign
    /// branches of OnSyncTaskProgress and OnTaskLevelUp compare against it to decide whether the
    /// detail area under the grid must change too.
    /// </summary>
    private int mCurSignTaskTypeId;
    /// <summary>
    /// Holds the world position of every tab as laid out in the prefab, recorded once in onInit.
    /// fillRewardButtons moves the visible tabs into these slots in order, so a hidden tab leaves
    /// no gap.
    /// </summary>
    private List<Vector3> mListPos = new List<Vector3>();

    /// <summary>
    /// These are build-once guards, one per page. A fill method that finds its flag set skips the
    /// rebuild; the list pages only scroll. onShow clears all five, so each page is rebuilt from
    /// TaskMgr data the first time it opens after the panel is shown.
    /// </summary>
    private bool mFilledSignInfo;
    private bool mFilledUpgradeInfo;
    private bool mFilledAchievementInfo;
    private bool mFilledNewbieInfo;
    private bool mFilledRechargeInfo;

    /// <summary>
    /// m_tabs, m_sign_reward_grids and m_sign_rewards are the object arrays of UIGameObjectList
    /// components. The code reaches tabs, sign grids and reward slots by their position in these
    /// arrays, so the order set in the prefab defines tab indices and sign levels.
    /// </summary>
    GameObject[] m_tabs;
GameObject m_tabsObj;
/// <summary>
/// Each tab child gets a GRewardButtonCell here, so that fillRewardButtons, onShow and OnUpdateHint
/// can fetch it later with GetComponent on the entries of m_tabs.
/// </summary>
GRewardButtonCell m_qiandaojiangli;
GRewardButtonCell m_shengjijiangli;
GRewardButtonCell m_chengjiujiangli;
GRewardButtonCell m_kaifujiangli;
GRewardButtonCell m_chongzhijiangli;
GameObject m_achievement;
GameObject scp_achievement_rewards;
/// <summary>
/// The cell under each scroll panel gets its cell component here. The fill callbacks look up that
/// same component type on the cells they receive.
/// </summary>
GAchievementRewardCell m_cell;
GameObject btn_main_panel;
GameObject m_sign;
GameObject[] m_sign_reward_grids;
GameObject m_sign_reward_gridsObj;
GameObject m_sign_effect;
/// <summary>
/// A GSignRewardGrid is attached to every named grid child. That is what lets fillSignInfo and
/// OnTaskLevelUp call GetComponent&lt;GSignRewardGrid&gt; on the entries of m_sign_reward_grids,
/// which the rest of the class uses instead of these fields.
/// </summary>
GSignRewardGrid m_20;
GSignRewardGrid m_19;
GSignRewardGrid m_18;
GSignRewardGrid m_17;
GSignRewardGrid m_16;
GSignRewardGrid m_15;
GSignRewardGrid m_14;
GSignRewardGrid m_13;
GSignRewardGrid m_12;
GSignRewardGrid m_11;
GSignRewardGrid m_10;
GSignRewardGrid m_9;
GSignRewardGrid m_8;
GSignRewardGrid m_2;
GSignRewardGrid m_3;
GSignRewardGrid m_1;
GSignRewardGrid m_4;
GSignRewardGrid m_5;
GSignRewardGrid m_6;
GSignRewardGrid m_7;
GSignRewardGrid m_21;
/// <summary>
/// The select mark shares the grids' parent, so selectSignGrid can place it on a grid by copying
/// that grid's localPosition.
/// </summary>
GameObject m_sign_grid_select_mark;
GameObject m_sign_reward_received;
GameObject btn_get_sign_reward;
GameObject[] m_sign_rewards;
GameObject m_sign_rewardsObj;
/// <summary>
/// The four reward slots get a GRewardGrid here so that selectSignGrid can fetch it from the
/// m_sign_rewards entries and pass it to fillReward.
/// </summary>
GRewardGrid m_reward_1;
GRewardGrid m_reward_2;
GRewardGrid m_reward_3;
GRewardGrid m_reward_4;
GameObject txt_sign_reward_desc;
GameObject m_upgrade;
GameObject scp_upgrade_rewards;
GUpgradeRewardCell m_cell_0;
GameObject m_recharge;
GameObject txt_recharge_progress;
GameObject scp_recharge_rewards;
GRechargeRewardCell m_cell_1;
GameObject m_newbie;
GameObject txt_newbie_progress;
GameObject scp_newbie_rewards;
GNewbieRewardCell m_cell_2;
    /// <summary>
    /// Binds every referenced child by its path under this panel. Each path must exist in the
    /// prefab: Transform.Find returns null for a missing child, and the .gameObject or GetComponent
    /// access that follows then throws.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
		{
			Transform t = base.transform.Find("m_tabs");
			m_tabs = t.gameObject.GetComponent<UIGameObjectList>().objects;
			m_tabsObj = t.gameObject;
		}
		{
			Transform t = base.transform.Find("m_tabs/m_qiandaojiangli");
			m_qiandaojiangli = View.AddComponentIfNotExist<GRewardButtonCell>(t.gameObject);	
		}
		{
			Transform t = base.transform.Find("m_tabs/m_shengjijiangli");
			m_shengjijiangli = View.AddComponentIfNotExist<GRewardButtonCell>(t.gameObject);	
		}
		{
			Transform t = base.transform.Find("m_tabs/m_chengjiujiangli");
			m_chengjiujiangli = View.AddComponentIfNotExist<GRewardButtonCell>(t.gameObject);	
		}
		{
			Transform t = base.transform.Find("m_tabs/m_kaifujiangli");
			m_kaifujiangli = View.AddComponentIfNotExist<GRewardButtonCell>(t.gameObject);	
		}
		{
			Transform t = base.transform.Find("m_tabs/m_chongzhijiangli");
			m_chongzhijiangli = View.AddComponentIfNotExist<GRewardButtonCell>(t.gameObject);	
		}
		m_achievement = base.transform.Find("m_achievement").gameObject;
		scp_achievement_rewards = base.transform.Find("m_achievement/rewards/scp_achievement_rewards").gameObject;
		{
			Transform t = base.transform.Find("m_achievement/rewards/scp_achievement_rewards/panel/m_cell");
			m_cell = View.AddComponentIfNotExist<GAchievementRewardCell>(t.gameObject);	
		}
		btn_main_panel = base.transform.Find("back/btn_main_panel").gameObject;
		m_sign = base.transform.Find("m_sign").gameObject;
		{
			Transform t = base.transform.Find("m_sign/scheme_1/log/m_sign_reward_grids");
			m_sign_reward_grids = t.gameObject.GetComponent<UIGameObjectList>().objects;
			m_sign_reward_gridsObj = t.gameObject;
		}
		// The effect sits one level deeper than the grids, under an extra child. Copying a grid's
		// localPosition onto it lines it up with that grid only while the extra child keeps a zero
		// offset.
		m_sign_effect = base.transform.Find("m_sign/scheme_1/log/m_sign_reward_grids/GameObject/m_sign_effect").gameObject;
		{
			Transform t = base.transform.Find("m_sign/scheme_1/log/m_sign_reward_grids/m_20");
			m_20 = View.AddComponentIfNotExist<GSignRewardGrid>(t.gameObject);	
		}
		{
			Transform t = base.transform.Find("m_sign/scheme_1/log/m_sign_reward_grids/m_19");
			m_19 = View.AddComponentIfNotExist<GSignRewardGrid>(t.gameObject);	
		}
		{
			Transform t = base.transform.Find("m_sign/scheme_1/log/m_sign_reward_grids/m_18");
			m_18 = View.AddComponentIfNotExist<GSignRewardGrid>(t.gameObject);	
		}
		{
			Transform t = base.transform.Find("m_sign/scheme_1/log/m_sign_reward_grids/m_17");
			m_17 = View.AddComponentIfNotExist<GSignRewardGrid>(t.gameObject);	
		}
		{
			Transform t = base.transform.Find("m_sign/scheme_1/log/m_sign_reward_grids/m_16");
			m_16 = View.AddComponentIfNotExist<GSignRewardGrid>(t.gameObject);	
		}
		{
			Transform t = base.transform.Find("m_sign/scheme_1/log/m_sign_reward_grids/m_15");
			m_15 = View.AddComponentIfNotExist<GSignRewardGrid>(t.gameObject);	
		}
		{
			Transform t = base.transform.Find("m_sign/scheme_1/log/m_sign_reward_grids/m_14");
			m_14 = View.AddComponentIfNotExist<GSignRewardGrid>(t.gameObject);	
		}
		{
			Transform t = base.transform.Find("m_sign/scheme_1/log/m_sign_reward_grids/m_13");
			m_13 = View.AddComponentIfNotExist<GSignRewardGrid>(t.gameObject);	
		}
		{
			Transform t = base.transform.Find("m_sign/scheme_1/log/m_sign_reward_grids/m_12");
			m_12 = View.AddComponentIfNotExist<GSignRewardGrid>(t.gameObject);	
		}
		{
			Transform t = base.transform.Find("m_sign/scheme_1/log/m_sign_reward_grids/m_11");
			m_11 = View.AddComponentIfNotExist<GSignRewardGrid>(t.gameObject);	
		}
		{
			Transform t = base.transform.Find("m_sign/scheme_1/log/m_sign_reward_grids/m_10");
			m_10 = View.AddComponentIfNotExist<GSignRewardGrid>(t.gameObject);	
		}
		{
			Transform t = base.transform.Find("m_sign/scheme_1/log/m_sign_reward_grids/m_9");
			m_9 = View.AddComponentIfNotExist<GSignRewardGrid>(t.gameObject);	
		}
		{
			Transform t = base.transform.Find("m_sign/scheme_1/log/m_sign_reward_grids/m_8");
			m_8 = View.AddComponentIfNotExist<GSignRewardGrid>(t.gameObject);	
		}
		{
			Transform t = base.transform.Find("m_sign/scheme_1/log/m_sign_reward_grids/m_2");
			m_2 = View.AddComponentIfNotExist<GSignRewardGrid>(t.gameObject);	
		}
		{
			Transform t = base.transform.Find("m_sign/scheme_1/log/m_sign_reward_grids/m_3");
			m_3 = View.AddComponentIfNotExist<GSignRewardGrid>(t.gameObject);	
		}
		{
			Transform t = base.transform.Find("m_sign/scheme_1/log/m_sign_reward_grids/m_1");
			m_1 = View.AddComponentIfNotExist<GSignRewardGrid>(t.gameObject);	
		}
		{
			Transform t = base.transform.Find("m_sign/scheme_1/log/m_sign_reward_grids/m_4");
			m_4 = View.AddComponentIfNotExist<GSignRewardGrid>(t.gameObject);	
		}
		{
			Transform t = base.transform.Find("m_sign/scheme_1/log/m_sign_reward_grids/m_5");
			m_5 = View.AddComponentIfNotExist<GSignRewardGrid>(t.gameObject);	
		}
		{
			Transform t = base.transform.Find("m_sign/scheme_1/log/m_sign_reward_grids/m_6");
			m_6 = View.AddComponentIfNotExist<GSignRewardGrid>(t.gameObject);	
		}
		{
			Transform t = base.transform.Find("m_sign/scheme_1/log/m_sign_reward_grids/m_7");
			m_7 = View.AddComponentIfNotExist<GSignRewardGrid>(t.gameObject);	
		}
		{
			Transform t = base.transform.Find("m_sign/scheme_1/log/m_sign_reward_grids/m_21");
			m_21 = View.AddComponentIfNotExist<GSignRewardGrid>(t.gameObject);	
		}
		m_sign_grid_select_mark = base.transform.Find("m_sign/scheme_1/log/m_sign_reward_grids/m_sign_grid_select_mark").gameObject;
		m_sign_reward_received = base.transform.Find("m_sign/scheme_1/rewards/reward/m_sign_reward_received").gameObject;
		btn_get_sign_reward = base.transform.Find("m_sign/scheme_1/rewards/reward/btn_get_sign_reward").gameObject;
		{
			Transform t = base.transform.Find("m_sign/scheme_1/rewards/reward/m_sign_rewards");
			m_sign_rewards = t.gameObject.GetComponent<UIGameObjectList>().objects;
			m_sign_rewardsObj = t.gameObject;
		}
		{
			Transform t = base.transform.Find("m_sign/scheme_1/rewards/reward/m_sign_rewards/m_reward_1");
			m_reward_1 = View.AddComponentIfNotExist<GRewardGrid>(t.gameObject);	
		}
		{
			Transform t = base.transform.Find("m_sign/scheme_1/rewards/reward/m_sign_rewards/m_reward_2");
			m_reward_2 = View.AddComponentIfNotExist<GRewardGrid>(t.gameObject);	
		}
		{
			Transform t = base.transform.Find("m_sign/scheme_1/rewards/reward/m_sign_rewards/m_reward_3");
			m_reward_3 = View.AddComponentIfNotExist<GRewardGrid>(t.gameObject);	
		}
		{
			Transform t = base.transform.Find("m_sign/scheme_1/rewards/reward/m_sign_rewards/m_reward_4");
			m_reward_4 = View.AddComponentIfNotExist<GRewardGrid>(t.gameObject);	
		}
		txt_sign_reward_desc = base.transform.Find("m_sign/scheme_1/rewards/reward/txt_sign_reward_desc").gameObject;
		m_upgrade = base.transform.Find("m_upgrade").gameObject;
		scp_upgrade_rewards = base.transform.Find("m_upgrade/rewards/scp_upgrade_rewards").gameObject;
		{
			Transform t = base.transform.Find("m_upgrade/rewards/scp_upgrade_rewards/panel/m_cell");
			m_cell_0 = View.AddComponentIfNotExist<GUpgradeRewardCell>(t.gameObject);	
		}
		m_recharge = base.transform.Find("m_recharge").gameObject;
		txt_recharge_progress = base.transform.Find("m_recharge/title/txt_recharge_progress").gameObject;
		scp_recharge_rewards = base.transform.Find("m_recharge/rewards/scp_recharge_rewards").gameObject;
		{
			Transform t = base.transform.Find("m_recharge/rewards/scp_recharge_rewards/panel/m_cell");
			m_cell_1 = View.AddComponentIfNotExist<GRechargeRewardCell>(t.gameObject);	
		}
		m_newbie = base.transform.Find("m_newbie").gameObject;
		txt_newbie_progress = base.transform.Find("m_newbie/title/txt_newbie_progress").gameObject;
		scp_newbie_rewards = base.transform.Find("m_newbie/rewards/scp_newbie_rewards").gameObject;
		{
			Transform t = base.transform.Find("m_newbie/rewards/scp_newbie_rewards/panel/m_cell");
			m_cell_2 = View.AddComponentIfNotExist<GNewbieRewardCell>(t.gameObject);	
		}
        // Registration comes after every lookup above, so a bad path throws before the panel is
        // ever added to ViewManager.
        ViewManager.GetInstance().addView(this);
    }

    /// <summary>
    /// Hooks the back button and records the tab positions. fillRewardButtons indexes mListPos with
    /// a counter that can reach m_tabs.Length - 1, so one position per tab must be recorded here
    /// before the first onShow.
    /// </summary>
    protected override void onInit()
    {
        UIEventListener.Get(btn_main_panel).onClick = OnClickMainPanel;

        foreach (var tab in m_tabs)
        {
            mListPos.Add(tab.transform.position);
        }
    }

    /// <summary>
    /// Clears every build flag when the view is destroyed. onShow clears them again as well.
    /// </summary>
    protected override void onDestroy()
    {
        mFilledSignInfo = false;
        mFilledUpgradeInfo = false;
        mFilledAchievementInfo = false;
        mFilledNewbieInfo = false;
        mFilledRechargeInfo = false;
    }

    /// <summary>
    /// Sets the panel up each time it opens, and the order of steps matters. Tab indices are
    /// attached by fillRewardButtons before the tab lookup at the end reads them. The fill flags
    /// are cleared before fillSignInfo, so the sign page is rebuilt from current data. The handlers
    /// are subscribed before the UpdateXxxHint calls, so any updateHint those calls raise reaches
    /// OnUpdateHint and sets the m_new_hint markers that the default tab choice reads.
    /// </summary>
    protected override void onShow(object param = null, Type childView = null)
    {
        Singleton<AudioMgr>.Instance.PlayUIAppear();
        fillRewardButtons();

		mFilledSignInfo = false;
        mFilledUpgradeInfo = false;
        mFilledAchievementInfo = false;
        mFilledNewbieInfo = false;
        mFilledRechargeInfo = false;

        TaskEvent.OnSyncTaskProgress += OnSyncTaskProgress;
        TaskEvent.OnTaskLevelUp += OnTaskLevelUp;
        TaskEvent.OnAddTask += OnAddTask;
        TaskEvent.OnRemoveTask += OnRemoveTask;
        RoleEvent.updateHint += OnUpdateHint;

        // The sign page is built here whichever tab opens. If the sign tab is then chosen,
        // fillSignInfo returns at once because its flag is now set.
        fillSignInfo();
        Singleton<TaskMgr>.Instance.UpdateSignHint();
        Singleton<TaskMgr>.Instance.UpdateUpgradeHint();
        Singleton<TaskMgr>.Instance.UpdateAchivementHint();
        Singleton<TaskMgr>.Instance.UpdateNewbieHint();
        Singleton<TaskMgr>.Instance.UpdateRechargeHint();

        // With no param, the first visible tab whose new-hint marker is lit opens, and tab 0 opens
        // if none is lit. Example: the sign hint is off and the upgrade tab is visible with its
        // hint on, so tab 1 opens.
        if (null == param)
        {
            GameObject firstTabGameObject = null;
            foreach (var tab in m_tabs)
            {
                GRewardButtonCell entry = tab.GetComponent<GRewardButtonCell>();
                // A hidden tab is skipped even if its hint marker is still lit from an earlier
                // show.
                if (tab.activeSelf &&
                    entry.m_new_hint.activeSelf)
                {
                    firstTabGameObject = entry.btn_event;
                    break;
                }
            }
            if (firstTabGameObject == null)
            {
                firstTabGameObject = m_tabs[0].GetComponent<GRewardButtonCell>().btn_event;
            }
            OnClickRewardButton(firstTabGameObject);
        }
        else
        {
            // param must be a boxed int tab index; any other boxed type makes this unboxing cast
            // throw. Every tab whose attached index equals it is clicked. An index that matches no
            // tab clicks nothing, so no page is filled or switched.
            int index = (int) param;
            foreach (var tab in m_tabs)
            {
                GRewardButtonCell entry = tab.GetComponent<GRewardButtonCell>();
                int i = UIContext.Get<int>(entry.btn_event);
                if (i != index)
                {
                    continue;
                }
                OnClickRewardButton(entry.btn_event);
            }
        }
    }

    /// <summary>
    /// Removes the handlers added in onShow, so a hidden panel stops reacting to task and hint
    /// events. The flags set here are overwritten by onShow before any fill runs again.
    /// </summary>
    protected override void onHide(Type childView = null)
    {
        mFilledSignInfo = true;
        mFilledUpgradeInfo = true;
        mFilledAchievementInfo = true;

        TaskEvent.OnSyncTaskProgress -= OnSyncTaskProgress;
        TaskEvent.OnTaskLevelUp -= OnTaskLevelUp;
        TaskEvent.OnAddTask -= OnAddTask;
        TaskEvent.OnRemoveTask -= OnRemoveTask;
        RoleEvent.updateHint -= OnUpdateHint;
    }

    /// <summary>
    /// Hides every view, this panel included, then opens MainPanel.
    /// </summary>
    void OnClickMainPanel(GameObject go)
    {
        PlayClick();
        ViewManager.GetInstance().HideAll();
        ViewManager.GetInstance().ShowView<MainPanel>(-1, null, false);
    }

    /// <summary>
    /// Builds the sign grid from the current sign task, TaskMgr.SignReward, whose config level
    /// marks where the player stands in the sign sequence. Grid i gets the i-th Qiandao task type
    /// id attached. GetTaskTypeIdsByType must therefore return at least as many ids as there are
    /// grids, in grid order; a shorter list throws an index error.
    /// </summary>
    private void fillSignInfo()
    {
        if (mFilledSignInfo)
        {
            return;
        }

        mFilledSignInfo = true;

        // 把奖励组对应的tasktype存起来，根据点的格子, 显示该组的东西
        // 这样一来level就不同了
        TaskInfo taskInfo = Singleton<TaskMgr>.Instance.SignReward;
        TaskCfg taskCfg = TaskCfg.Get(taskInfo.taskTypeId);

        // Example: level 3 gives completedLevel 2, so grids 0 and 1 show their received mark, and
        // grid 2 shows it only if taskInfo.rewarded is set.
        int completedLevel = taskCfg.level - 1;
        List<int> listTaskTypeId = Singleton<TaskMgr>.Instance.GetTaskTypeIdsByType(TaskType.Qiandao);

        for (int i = 0; i < m_sign_reward_grids.Length; i++)
        {
            UIContext.Attach(m_sign_reward_grids[i], listTaskTypeId[i]);
            GSignRewardGrid gSignRewardGrid = m_sign_reward_grids[i].GetComponent<GSignRewardGrid>();
            gSignRewardGrid.m_received.SetActive(i < completedLevel);
			
            if (completedLevel == i &&
				taskInfo.rewarded) 
			{
				gSignRewardGrid.m_received.SetActive(true);
            }

            // Assigning with = replaces any earlier handler, so rebuilding the grid many times
            // does not stack click callbacks.
            UIEventListener.Get(m_sign_reward_grids[i]).onClick = OnClickSignRewardGrid;
        }

        GameObject curGameObject = null;
        // An unfinished, unclaimed task selects the last received grid, level - 2, clamped to 0 at
        // level 1, and hides the effect. A claimable or claimed task selects the current grid,
        // level - 1, and shows the effect on it. Example: level 3 in progress selects grid 1;
        // level 3 complete but unclaimed selects grid 2 with the effect.
        if (!taskInfo.rewarded && 
            taskInfo.progress < taskInfo.progressMax)
        {
            m_sign_effect.SetActive(false);
            curGameObject = m_sign_reward_grids[Math.Max(taskCfg.level - 2, 0)];
        }
        else
        {
            m_sign_effect.SetActive(true);
            curGameObject = m_sign_reward_grids[taskCfg.level - 1];
        }
        m_sign_effect.transform.localPosition = curGameObject.transform.localPosition;

        selectSignGrid(curGameObject);
    }

    /// <summary>
    /// Clicking a grid only changes which rewards and claim state are shown below; it claims
    /// nothing.
    /// </summary>
    private void OnClickSignRewardGrid(GameObject go)
    {
        PlayClick();
        selectSignGrid(go);
    }

    /// <summary>
    /// Moves the selection mark onto the grid, fades it in and shows that grid's drop rewards and
    /// description. The claim state is judged against the current sign task. An earlier level shows
    /// the received mark, a later level shows neither mark nor button, and only the current level
    /// can show the claim button, when its task is complete and unclaimed.
    /// </summary>
    private void selectSignGrid(GameObject go)
    {
        m_sign_grid_select_mark.transform.localPosition = go.transform.localPosition;
        TweenAlphaEx.Begin(m_sign_grid_select_mark, 0.3f, 0.5f, 1f);

        // Reads the task type id that fillSignInfo attached to the grid. Storing it in
        // mCurSignTaskTypeId lets the task event handlers tell whether this grid is the one on
        // display.
        int taskTypeId = UIContext.Get<int>(go);
        mCurSignTaskTypeId = taskTypeId;

        TaskCfg taskCfg = TaskCfg.Get(taskTypeId);

        // 奖励内容
        List<ItemMgr.ItemDescInfo> listItemDescInfo = Singleton<ItemMgr>.Instance.GetDropDetailInfo(taskCfg.dropId);
        // Reward slots beyond the drop list are hidden, and drops beyond the slot count are not
        // shown. Example: 2 drops with 4 slots fill slots 0 and 1 and hide slots 2 and 3.
        for (int i = 0; i < m_sign_rewards.Length; i++)
        {
            m_sign_rewards[i].SetActive(i < listItemDescInfo.Count);

            if (i < listItemDescInfo.Count)
            {
                fillReward(m_sign_rewards[i].GetComponent<GRewardGrid>(), listItemDescInfo[i]);
            }
        }

        TaskInfo taskInfo = Singleton<TaskMgr>.Instance.SignReward;
        TaskCfg signRewardTaskCfg = TaskCfg.Get(taskInfo.taskTypeId);

        // 已领取和领取按钮
        if (taskCfg.level != signRewardTaskCfg.level)
        {
            // Comparing config levels, not task ids, lets any grid be placed before or after the
            // current task in the sequence.
            m_sign_reward_received.SetActive(taskCfg.level < signRewardTaskCfg.level);
            btn_get_sign_reward.SetActive(false);
        }
        else
        {
            m_sign_reward_received.SetActive(taskInfo.rewarded);
            btn_get_sign_reward.SetActive(!taskInfo.rewarded && taskInfo.progress >= taskInfo.progressMax);
        }

        // The claim button always carries the current sign task's id, whichever grid is selected.
        // The button is visible only at the current level, so a click claims that task.
        UIContext.Attach(btn_get_sign_reward, taskInfo.taskId);
        UIEventListener.Get(btn_get_sign_reward).onClick = OnClickGetSignReward;

        // 描述
        View.SetLabelText(txt_sign_reward_desc, taskCfg.desc);
    }

    /// <summary>
    /// Claims the task id attached in selectSignGrid. Nothing on the page changes here; the page
    /// updates only through the subscribed task events.
    /// </summary>
    private void OnClickGetSignReward(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayEventComplete();
        long taskId = UIContext.Get<long>(go);
        acceptReward(taskId);
    }

    /// <summary>
    /// Every page uses this to draw one reward slot: amount, icon, frame, fragment overlay and
    /// name. Equipment and hero drops look up their config by the id in extra. Other types use the
    /// icon named in the info, and a random card reads a quality from extra to pick its frame.
    /// </summary>
    public static void fillReward(GRewardGrid gRewardGrid, ItemMgr.ItemDescInfo itemDescInfo)
    {
        View.SetLabelText(gRewardGrid.txt_reward_amount, itemDescInfo.num.ToString());
        if (itemDescInfo.type == ItemsCfg.TYPE_DROP_EQUIP)
        {
            EquipmentCfg equipmentCfg = EquipmentCfg.Get((int)itemDescInfo.extra);

            View.SetUISpriteName(gRewardGrid.m_reward_icon, equipmentCfg.atlas, equipmentCfg.picPath, false);
            View.SetUISpriteName(gRewardGrid.m_reward_frame, EquipmentMgr.GetEquipFrameAtlasSprite(equipmentCfg.quality), false);
        }
        else if (itemDescInfo.type == ItemsCfg.TYPE_DROP_HERO)
        {
            HeroCfg heroCfg = HeroCfg.Get((int)itemDescInfo.extra);
            // The hero's head sprite comes from its model config, so the hero config's modelId
            // must resolve to a HeroModelCfg.
            HeroModelCfg heroModelCfg = HeroModelCfg.Get(heroCfg.modelId);

            View.SetUISpriteName(gRewardGrid.m_reward_icon, heroModelCfg.headAtlas, heroModelCfg.headSprite, false);
            View.SetUISpriteName(gRewardGrid.m_reward_frame, HeroMgr.GetHeadFrameName(heroCfg.quality), false);
        }
        else
        {
            View.SetUISpriteName(gRewardGrid.m_reward_icon, itemDescInfo.icon, false);
            if (itemDescInfo.type == CommonDefine.REWARD_TYPE_RANDOM_CARD)
            {
                View.SetUISpriteName(gRewardGrid.m_reward_frame, HeroMgr.GetHeadFrameName((int)itemDescInfo.extra), false);
            }
            else
            {
                View.SetUISpriteName(gRewardGrid.m_reward_frame, ItemMgr.GetItemFrameSpriteName(ItemQuality.WHITE), false);
            }
        }

        // Item drops run after the branch above and replace the white frame it set with one chosen
        // from the item id. The overlay is shown only for equipment or hero fragments, but its
        // sprite is set from the item type in both cases.
        if (itemDescInfo.type == ItemsCfg.TYPE_DROP_ITEM)
        {
            int itemId = (int) itemDescInfo.extra;
            cfg.ItemsCfg itemCfg = cfg.ItemsCfg.Get(itemId);
            View.SetUISpriteName(gRewardGrid.m_reward_frame, ItemMgr.GetItemFrameSpriteName(itemId), false);
            gRewardGrid.m_frag_mask.SetActive(itemCfg.type == ItemType.EuipFrag || itemCfg.type == ItemType.HeroFrag);
			View.SetUISpriteName(gRewardGrid.m_frag_mask, ItemMgr.GetFragAtlasSprite(itemCfg.type), false);
        }
        else
        {
            // Any other type hides the overlay, so a recycled slot does not keep a fragment mask
            // from an earlier item.
            gRewardGrid.m_frag_mask.SetActive(false);
        }

        View.SetLabelText(gRewardGrid.txt_reward_desc, itemDescInfo.name);

        // The ItemDescInfo itself is attached, so OnClickRewardGrid reads the type and extra of
        // whatever info this slot was last filled with.
        UIContext.Attach(gRewardGrid.gameObject, itemDescInfo);
        UIEventListener.Get(gRewardGrid.gameObject).onClick = OnClickRewardGrid;
    }

    /// <summary>
    /// Opens a detail view chosen by drop type, using the id in extra: an item description, a hero
    /// info view built from a new HeroInfo, or an equipment view through an EquipContext. Any other
    /// type does nothing on click.
    /// </summary>
    private static void OnClickRewardGrid(GameObject go)
    {
        ItemMgr.ItemDescInfo refItemDescInfo = UIContext.Get<ItemMgr.ItemDescInfo>(go);
        switch (refItemDescInfo.type)
        {
            case ItemsCfg.TYPE_DROP_ITEM:
                ViewManager.GetInstance().ShowModalView<ItemDescPanel>(-1, (int)refItemDescInfo.extra);
                break;
            case ItemsCfg.TYPE_DROP_HERO :
                ViewManager.GetInstance().ShowModalView<HeroInfoPanel>(-1, new HeroInfo((int)refItemDescInfo.extra));
                break;
            case ItemsCfg.TYPE_DROP_EQUIP:
                EquipContext context = new EquipContext();
                context.equipTypeId = (int)refItemDescInfo.extra;
                ViewManager.GetInstance().ShowModalView<EquipmentInfoPanel>(-1, context);
                break;
        }
    }

    /// <summary>
    /// The first visit after onShow sorts the upgrade tasks in place with RewardCompare, rebuilds
    /// the scroll panel with one cell per task, and scrolls to the first entry returned by
    /// getCanAcceptIndex. Later visits only scroll. The cells read ListUpgradeReward by index, so
    /// they follow the sorted order only while the property returns the same list instance that was
    /// sorted here.
    /// </summary>
    private void fillUpgradeInfo()
    {
        UIScrollPanel2 scrollPanel = scp_upgrade_rewards.GetComponent<UIScrollPanel2>();

        List<TaskInfo> listUpgradeTaskInfo = Singleton<TaskMgr>.Instance.ListUpgradeReward;
        if (mFilledUpgradeInfo)
        {
            scrollPanel.MoveTo(getCanAcceptIndex(listUpgradeTaskInfo));
            return;
        }
        listUpgradeTaskInfo.Sort(new RewardCompare());
        mFilledUpgradeInfo = true;		
        scrollPanel.Clear();
        scrollPanel.Reset(listUpgradeTaskInfo.Count, fillUpgradeRewardCell, null);
        scrollPanel.MoveTo(getCanAcceptIndex(listUpgradeTaskInfo));
    }

    /// <summary>
    /// Returns the index of the first task that is not both complete and claimed, meaning one that
    /// is claimable or still in progress. It returns -1 for an empty list or when every task is
    /// claimed. Example: [claimed, in progress, claimable] returns 1. The result is used after
    /// sorting, so it depends on the comparer's order.
    /// </summary>
    private int getCanAcceptIndex(List<TaskInfo> listTaskInfo)
    {
        // 跳转到可领取的那个return
        int index = -1;
        for (int i = 0; i < listTaskInfo.Count; i++)
        {
            TaskInfo taskInfo = listTaskInfo[i];
            if (-1 == index )
            {
                // 可领取
                if (((taskInfo.progress >= taskInfo.progressMax) && (!taskInfo.rewarded)) ||
                   (taskInfo.progress < taskInfo.progressMax))
                {
                    index = i;
                    break;
                }
            }
        }
        return index;
    }
    /// <summary>
    /// This is the cell callback for the upgrade scroll panel; it draws the task at position index
    /// in ListUpgradeReward and ignores negative indices. The claim button appears only for a
    /// complete, unclaimed task and the received mark only once claimed, so a task in progress
    /// shows neither.
    /// </summary>
    private void fillUpgradeRewardCell(GameObject cell, int index)
    {
        if (index < 0)
        {
            return;
        }

        List<TaskInfo> listTaskInfoUpgrade = Singleton<TaskMgr>.Instance.ListUpgradeReward;
        TaskInfo taskInfo = listTaskInfoUpgrade[index];

        GUpgradeRewardCell gUpgradeRewardCell = cell.GetComponent<GUpgradeRewardCell>();
        UIContext.Attach(cell, taskInfo.taskId);

        TaskCfg taskCfg = TaskCfg.Get(taskInfo.taskTypeId);
        List<ItemMgr.ItemDescInfo> listItemDescInfo = Singleton<ItemMgr>.Instance.GetDropDetailInfo(taskCfg.dropId);

        View.SetLabelText(gUpgradeRewardCell.txt_upgrade_reward_desc, taskCfg.desc);

        gUpgradeRewardCell.btn_get_upgrade_reward.SetActive(!taskInfo.rewarded && taskInfo.progress >= taskInfo.progressMax);
        gUpgradeRewardCell.m_upgrade_reward_received.SetActive(taskInfo.rewarded);
        // The click handler and its task id are bound only when the button is visible; an earlier
        // binding stays on a hidden button.
        if (!taskInfo.rewarded && taskInfo.progress >= taskInfo.progressMax)
        {
            UIContext.Attach(gUpgradeRewardCell.btn_get_upgrade_reward, taskInfo.taskId);
            UIEventListener.Get(gUpgradeRewardCell.btn_get_upgrade_reward).onClick = OnClickAcceptUpgradeReward;
        }

        // These slots follow the same rule as the sign reward slots: drops fill slots in order and
        // the extra slots are hidden.
        for (int i = 0; i < gUpgradeRewardCell.m_upgrade_level_rewards.Length; i++)
        {
            gUpgradeRewardCell.m_upgrade_level_rewards[i].SetActive(i < listItemDescInfo.Count);

            if (i < listItemDescInfo.Count)
            {
                fillReward(gUpgradeRewardCell.m_upgrade_level_rewards[i].GetComponent<GRewardGrid>(), listItemDescInfo[i]);
            }
        }
    }

    /// <summary>
    /// The upgrade, newbie and recharge claim handlers differ only in which cell button they are
    /// bound to. Each plays the reward sound and claims the task id attached to its button.
    /// </summary>
    private void OnClickAcceptUpgradeReward(GameObject go)
    {
        PlayGetReward();
        long taskId = UIContext.Get<long>(go);
        acceptReward(taskId);
    }

    private void OnClickAcceptNewbieReward(GameObject go)
    {
        PlayGetReward();
        long taskId = UIContext.Get<long>(go);
        acceptReward(taskId);
    }

    private void OnClickAcceptRechargeReward(GameObject go)
    {
        PlayGetReward();
        long taskId = UIContext.Get<long>(go);
        acceptReward(taskId);
    }

    /// <summary>
    /// This is the single path to TaskMgr.AcceptReward for every claim button on the panel.
    /// </summary>
    private void acceptReward(long taskId)
    {
        Singleton<TaskMgr>.Instance.AcceptReward(taskId);
    }

    /// <summary>
    /// Builds the achievement list once per show. It sorts ListAchievement in place with
    /// AchievementRewardComp and rebuilds the scroll panel. Unlike the other list pages, it never
    /// calls MoveTo, so the list opens at its top, where the comparer puts claimable entries.
    /// </summary>
    private void fillAchievementInfo()
    {
        if (mFilledAchievementInfo)
        {
            return;
        }
        mFilledAchievementInfo = true;

        UIScrollPanel2 scrollPanel = scp_achievement_rewards.GetComponent<UIScrollPanel2>();
        scrollPanel.Clear();
        List<TaskInfo> listAchievementInfo = Singleton<TaskMgr>.Instance.ListAchievement;

        listAchievementInfo.Sort(new AchievementRewardComp());

        scrollPanel.Reset(listAchievementInfo.Count, fillAchievementRewardCell, null);
    }

    /// <summary>
    /// Draws one achievement: name, description, a single reward, its claim state and a row of
    /// stars. Only listItemDescInfo[0] is drawn, so the drop list must not be empty. One of three
    /// states shows: claimable shows only the button, claimed shows only the completed mark, and in
    /// progress shows the bar and counter.
    /// </summary>
    private void fillAchievementRewardCell(GameObject cell, int index)
    {
        if (index < 0)
        {
            return;
        }

        GAchievementRewardCell gAchievementRewardCell = cell.GetComponent<GAchievementRewardCell>();
        List<TaskInfo> listAchievementInfo = Singleton<TaskMgr>.Instance.ListAchievement;
        TaskInfo taskInfo = listAchievementInfo[index];
        UIContext.Attach(cell, taskInfo.taskId);

        TaskCfg taskCfg = TaskCfg.Get(taskInfo.taskTypeId);
        List<ItemMgr.ItemDescInfo> listItemDescInfo = Singleton<ItemMgr>.Instance.GetDropDetailInfo(taskCfg.dropId);

        View.SetLabelText(gAchievementRewardCell.txt_achievement_name, taskCfg.name);
        View.SetLabelText(gAchievementRewardCell.txt_achievement_desc, taskCfg.desc);
        if (!taskInfo.rewarded &&
            taskInfo.progress >= taskInfo.progressMax)
        {
            gAchievementRewardCell.btn_get_achievement_reward.SetActive(true);
            gAchievementRewardCell.txt_achievement_progress.SetActive(false);
            gAchievementRewardCell.pgsb_achievement_reward.SetActive(false);
        }
        else
        {
            gAchievementRewardCell.btn_get_achievement_reward.SetActive(false);
            gAchievementRewardCell.txt_achievement_progress.SetActive(true);
            gAchievementRewardCell.pgsb_achievement_reward.SetActive(true);
        }
        gAchievementRewardCell.m_achievement_completed.SetActive(taskInfo.rewarded);

        // Claimed overrides the branch above, which shows the bar and counter for any task that is
        // not claimable, a claimed one included.
        if (taskInfo.rewarded)
        {
            gAchievementRewardCell.btn_get_achievement_reward.SetActive(false);
            gAchievementRewardCell.txt_achievement_progress.SetActive(false);
            gAchievementRewardCell.pgsb_achievement_reward.SetActive(false);
        }

        if (!taskInfo.rewarded &&
            taskInfo.progress >= taskInfo.progressMax)
        {
            UIContext.Attach(gAchievementRewardCell.btn_get_achievement_reward, taskInfo.taskId);
            UIEventListener.Get(gAchievementRewardCell.btn_get_achievement_reward).onClick = OnClickAcceptAchievementReward;
        }

        fillReward(gAchievementRewardCell.m_achievement_reward.GetComponent<GRewardGrid>(), listItemDescInfo[0]);

        // A one-level achievement uses only rank index 1, dim until claimed and lit after.
        // Otherwise ranks below level - 1 are lit, ranks above it are dim, and rank level - 1
        // lights only once claimed. Example: level 2, unclaimed, with 3 ranks lights rank 0 and
        // dims ranks 1 and 2.
        int maxLevel = Singleton<TaskMgr>.Instance.GetMaxLevel(taskCfg.flag);
        if (maxLevel == 1)
        {
            for (int i = 0; i < gAchievementRewardCell.m_achievement_ranks.Length; i++)
            {
                GAchievementRank gAchievementRank = gAchievementRewardCell.m_achievement_ranks[i].GetComponent<GAchievementRank>();
                gAchievementRank.m_achievement_star_disable.SetActive(false);
                gAchievementRank.m_achievement_star_enable.SetActive(false);

                if (i == 1)
                {
                    gAchievementRank.m_achievement_star_disable.SetActive(!taskInfo.rewarded);
                    gAchievementRank.m_achievement_star_enable.SetActive(taskInfo.rewarded);
                }
            }
        }
        else
        {
            for (int i = 0; i < gAchievementRewardCell.m_achievement_ranks.Length; i++)
            {
                GAchievementRank gAchievementRank = gAchievementRewardCell.m_achievement_ranks[i].GetComponent<GAchievementRank>();
                gAchievementRank.m_achievement_star_disable.SetActive(i > taskCfg.level - 1);
                gAchievementRank.m_achievement_star_enable.SetActive(i < taskCfg.level - 1);

                if (i == taskCfg.level - 1)
                {
                    gAchievementRank.m_achievement_star_disable.SetActive(!taskInfo.rewarded);
                    gAchievementRank.m_achievement_star_enable.SetActive(taskInfo.rewarded);
                }
            }
        }
        // The bar and counter are updated only while the task is unfinished; finished tasks keep
        // stale values, but both are hidden in that state. The float cast stops integer division:
        // 3 of 10 gives a bar of 0.3 and the text 3/10 rather than 0.
        if (taskInfo.progress < taskInfo.progressMax)
        {
            View.SetProgressBar(gAchievementRewardCell.pgsb_achievement_reward, (float)taskInfo.progress / taskInfo.progressMax);
            View.SetLabelText(gAchievementRewardCell.txt_achievement_progress, taskInfo.progress + "/" + taskInfo.progressMax);
        }
    }

    /// <summary>
    /// Follows the same flow as fillUpgradeInfo for the newbie list, except that the overall newbie
    /// progress label is refreshed on every visit, before the build check.
    /// </summary>
    private void fillNewbieInfo()
    {
        UIScrollPanel2 scrollPanel = scp_newbie_rewards.GetComponent<UIScrollPanel2>();
        List<TaskInfo> listNewbieInfo = Singleton<TaskMgr>.Instance.ListNewbieReward;
        View.SetLabelText(txt_newbie_progress, Singleton<TaskMgr>.Instance.NewbieProgress.ToString());

        if (mFilledNewbieInfo)
        {
            scrollPanel.MoveTo(getCanAcceptIndex(listNewbieInfo));
            return;
        }
        listNewbieInfo.Sort(new RewardCompare());
        mFilledNewbieInfo = true;
        scrollPanel.Clear();
        scrollPanel.Reset(listNewbieInfo.Count, fillNewbieRewardCell, null);
        scrollPanel.MoveTo(getCanAcceptIndex(listNewbieInfo));
    }

    /// <summary>
    /// This is the newbie cell callback. It follows the same display rules as fillUpgradeRewardCell
    /// and binds OnClickAcceptNewbieReward.
    /// </summary>
    private void fillNewbieRewardCell(GameObject cell, int index)
    {
        if (index < 0)
        {
            return;
        }

        List<TaskInfo> listNewTaskInfo = Singleton<TaskMgr>.Instance.ListNewbieReward;
        TaskInfo taskInfo = listNewTaskInfo[index];
        GNewbieRewardCell gNewbieRewardCell = cell.GetComponent<GNewbieRewardCell>();
        UIContext.Attach(cell, taskInfo.taskId);

        TaskCfg taskCfg = TaskCfg.Get(taskInfo.taskTypeId);
        List<ItemMgr.ItemDescInfo> listItemDescInfo = Singleton<ItemMgr>.Instance.GetDropDetailInfo(taskCfg.dropId);

        View.SetLabelText(gNewbieRewardCell.txt_newbie_reward_desc, taskCfg.desc);

        gNewbieRewardCell.btn_get_newbie_reward.SetActive(!taskInfo.rewarded && taskInfo.progress >= taskInfo.progressMax);
        gNewbieRewardCell.m_newbie_reward_received.SetActive(taskInfo.rewarded);
        if (!taskInfo.rewarded && taskInfo.progress >= taskInfo.progressMax)
        {
            UIContext.Attach(gNewbieRewardCell.btn_get_newbie_reward, taskInfo.taskId);
            UIEventListener.Get(gNewbieRewardCell.btn_get_newbie_reward).onClick = OnClickAcceptNewbieReward;
        }

        for (int i = 0; i < gNewbieRewardCell.m_newbie_rewards.Length; i++)
        {
            gNewbieRewardCell.m_newbie_rewards[i].SetActive(i < listItemDescInfo.Count);

            if (i < listItemDescInfo.Count)
            {
                fillReward(gNewbieRewardCell.m_newbie_rewards[i].GetComponent<GRewardGrid>(), listItemDescInfo[i]);
            }
        }
    }

    /// <summary>
    /// Follows the same flow as fillNewbieInfo for the recharge list, with the recharge progress
    /// label refreshed on every visit.
    /// </summary>
    private void fillRechargeInfo()
    {
        UIScrollPanel2 scrollPanel = scp_recharge_rewards.GetComponent<UIScrollPanel2>();
        List<TaskInfo> listRechargeInfo = Singleton<TaskMgr>.Instance.ListRechargeReward;
        View.SetLabelText(txt_recharge_progress, Singleton<TaskMgr>.Instance.RechargeProgress.ToString());

        if (mFilledRechargeInfo)
        {
            scrollPanel.MoveTo(getCanAcceptIndex(listRechargeInfo));
            return;
        }
        listRechargeInfo.Sort(new RewardCompare());
        mFilledRechargeInfo = true;
        scrollPanel.Clear();
        scrollPanel.Reset(listRechargeInfo.Count, fillRechargeRewardCell, null);
        scrollPanel.MoveTo(getCanAcceptIndex(listRechargeInfo));
    }

    /// <summary>
    /// This is the recharge cell callback. It follows the same display rules as
    /// fillUpgradeRewardCell and binds OnClickAcceptRechargeReward.
    /// </summary>
    private void fillRechargeRewardCell(GameObject cell, int index)
    {
        if (index < 0)
        {
            return;
        }

        List<TaskInfo> listRechargeTaskInfo = Singleton<TaskMgr>.Instance.ListRechargeReward;
        TaskInfo taskInfo = listRechargeTaskInfo[index];
        GRechargeRewardCell gRechargeRewardCell = cell.GetComponent<GRechargeRewardCell>();
        UIContext.Attach(cell, taskInfo.taskId);

        TaskCfg taskCfg = TaskCfg.Get(taskInfo.taskTypeId);
        List<ItemMgr.ItemDescInfo> listItemDescInfo = Singleton<ItemMgr>.Instance.GetDropDetailInfo(taskCfg.dropId);

        View.SetLabelText(gRechargeRewardCell.txt_recharge_reward_desc, taskCfg.desc);

        gRechargeRewardCell.btn_get_recharge_reward.SetActive(!taskInfo.rewarded && taskInfo.progress >= taskInfo.progressMax);
        gRechargeRewardCell.m_recharge_reward_received.SetActive(taskInfo.rewarded);
        if (!taskInfo.rewarded && taskInfo.progress >= taskInfo.progressMax)
        {
            UIContext.Attach(gRechargeRewardCell.btn_get_recharge_reward, taskInfo.taskId);
            UIEventListener.Get(gRechargeRewardCell.btn_get_recharge_reward).onClick = OnClickAcceptRechargeReward;
        }

        for (int i = 0; i < gRechargeRewardCell.m_recharge_rewards.Length; i++)
        {
            gRechargeRewardCell.m_recharge_rewards[i].SetActive(i < listItemDescInfo.Count);

            if (i < listItemDescInfo.Count)
            {
                fillReward(gRechargeRewardCell.m_recharge_rewards[i].GetComponent<GRewardGrid>(), listItemDescInfo[i]);
            }
        }
    }

    // 点击领取成就奖励
    private void OnClickAcceptAchievementReward(GameObject go)
    {
        PlayGetReward();
        long taskId = UIContext.Get<long>(go);
        acceptReward(taskId);
    }

    /// <summary>
    /// Sets up the tab buttons on each show: caption sprite, attached tab index and click handler.
    /// Tabs 0 to 2 are always set up. Tabs 3 and 4 are set up only while the newbie or recharge
    /// track is unfinished, and a finished track's tab is hidden. Nothing in this class makes a
    /// hidden tab active again.
    /// </summary>
    private void fillRewardButtons()
    {
        // 签到
        GameObject tabGameObject = m_tabs[0];
        GRewardButtonCell entry = tabGameObject.GetComponent<GRewardButtonCell>();

        entry.btn_event.GetComponent<UIButton>().normalSprite = Utils.GetString(TXT_SIGN_CAPTION);
        // This index is what OnClickRewardButton and onShow's param lookup read back from the
        // button.
        UIContext.Attach(entry.btn_event, 0);
        UIEventListener.Get(entry.btn_event).onClick = OnClickRewardButton;

        // 升级
        tabGameObject = m_tabs[1];
        entry = tabGameObject.GetComponent<GRewardButtonCell>();

        entry.btn_event.GetComponent<UIButton>().normalSprite = Utils.GetString(TXT_UPGRADE_CAPTION);
        UIContext.Attach(entry.btn_event, 1);
        UIEventListener.Get(entry.btn_event).onClick = OnClickRewardButton;

        // 成就
        tabGameObject = m_tabs[2];
        entry = tabGameObject.GetComponent<GRewardButtonCell>();

        entry.btn_event.GetComponent<UIButton>().normalSprite = Utils.GetString(TXT_ACHIEVEMENT_CAPTION);
        UIContext.Attach(entry.btn_event, 2);
        UIEventListener.Get(entry.btn_event).onClick = OnClickRewardButton;

        if (!Singleton<TaskMgr>.Instance.IsNewbieFinished)
        {
            // 新手
            tabGameObject = m_tabs[3];
            entry = tabGameObject.GetComponent<GRewardButtonCell>();

            entry.btn_event.GetComponent<UIButton>().normalSprite = Utils.GetString(TXT_NEWBIE_CAPTION);
            UIContext.Attach(entry.btn_event, 3);
            UIEventListener.Get(entry.btn_event).onClick = OnClickRewardButton;
        }
        else
        {
            m_tabs[3].SetActive(false);
        }

        if (!Singleton<TaskMgr>.Instance.IsRechargeFinished)
        {
            // 充值
            tabGameObject = m_tabs[4];
            entry = tabGameObject.GetComponent<GRewardButtonCell>();

            entry.btn_event.GetComponent<UIButton>().normalSprite = Utils.GetString(TXT_RECHARGE_CAPTION);
            UIContext.Attach(entry.btn_event, 4);
            UIEventListener.Get(entry.btn_event).onClick = OnClickRewardButton;
        }
        else
        {
            m_tabs[4].SetActive(false);
        }

        // Packs the visible tabs into the recorded slots in order. Example: with tab 3 hidden and
        // tab 4 visible, tab 4 moves to mListPos[3], the place where tab 3 stood.
        int index = 0;
        foreach (var tab in m_tabs)
        {
            if (tab.activeSelf)
                tab.transform.position = mListPos[index++];
        }
    }

    /// <summary>
    /// Switches pages. It reads the tab index attached by fillRewardButtons, activates only the
    /// matching page (3 is newbie, 4 is recharge), fills that page, and moves the checked state to
    /// the clicked button. An index outside 0 to 4 hides every page and fills none, while the
    /// clicked button is still checked.
    /// </summary>
    private void OnClickRewardButton(GameObject go)
    {
        PlayClick();
        int i = UIContext.Get<int>(go);
        m_sign.SetActive(i == 0);
        m_upgrade.SetActive(i == 1);
        m_achievement.SetActive(i == 2);
        m_recharge.SetActive(i == 4);
        m_newbie.SetActive(i == 3);
        switch (i)
        {
            case 0:
                fillSignInfo();
                break;
            case 1:
                fillUpgradeInfo();
                break;
            case 2:
                fillAchievementInfo();
                break;
            case 3:
                fillNewbieInfo();
                break;
            case 4:
                fillRechargeInfo();
                break;
            default:
                break;
        }

        // Every tab button is unchecked first, hidden ones included, so only the clicked button is
        // left checked.
        foreach (GameObject tab in m_tabs)
        {
            GRewardButtonCell entry = tab.GetComponent<GRewardButtonCell>();
            View.SetCheckbox(entry.btn_event, false);
        }
        View.SetCheckbox(go, true);
    }

    /// <summary>
    /// Reacts to a progress change on one task by redrawing only what shows it: the matching cell
    /// on a list page, or the whole sign grid. The cell index is found by task id in the current
    /// list. If the id is missing, the index stays 0 and cell 0 is redrawn.
    /// </summary>
    private void OnSyncTaskProgress(long taskId)
    {
        TaskInfo taskInfo = Singleton<TaskMgr>.Instance.GetTaskInfo(taskId);
        TaskCfg taskCfg = TaskCfg.Get(taskInfo.taskTypeId);

        switch (taskCfg.type)
        {
            case TaskType.Chengjiu :
                UIScrollPanel2 scrollPanel = scp_achievement_rewards.GetComponent<UIScrollPanel2>();
                List<TaskInfo> listAchievementInfo = Singleton<TaskMgr>.Instance.ListAchievement;
                int achieveIndex = 0;
                for (int i = 0; i < listAchievementInfo.Count; i++)
                {
                    if (listAchievementInfo[i].taskId == taskId)
                    {
                        achieveIndex = i;
                        break;
                    }
                }
                scrollPanel.UpdateCell(achieveIndex, fillAchievementRewardCell);
                break;
            case TaskType.Qiandao :
                // If the changed sign task is the selected one, the button is shown ahead of the
                // rebuild. fillSignInfo then calls selectSignGrid, which sets the received mark
                // and button again from the task state. The flag must be cleared first, because
                // fillSignInfo returns at once while it is set.
                if (mCurSignTaskTypeId == taskCfg.id)
                {
                    m_sign_reward_received.SetActive(false);
                    btn_get_sign_reward.SetActive(true);
                }
                mFilledSignInfo = false;
                fillSignInfo();
                break;
            case TaskType.Shengji :
                UIScrollPanel2 scrollPanelUpgrade = scp_upgrade_rewards.GetComponent<UIScrollPanel2>();
                List<TaskInfo> listUpgradeRewardInfo = Singleton<TaskMgr>.Instance.ListUpgradeReward;
                int upgradeIndex = 0;
                for (int i = 0; i < listUpgradeRewardInfo.Count; i++)
                {
                    if (taskId == listUpgradeRewardInfo[i].taskId)
                    {
                        upgradeIndex = i;
                        break;
                    }
                }
                scrollPanelUpgrade.UpdateCell(upgradeIndex, fillUpgradeRewardCell);
                // This upgrade branch also refreshes the newbie progress label.
                View.SetLabelText(txt_newbie_progress, Singleton<TaskMgr>.Instance.NewbieProgress.ToString());
                break;
            case TaskType.Kaifu:
                UIScrollPanel2 scrollPanelNew = scp_newbie_rewards.GetComponent<UIScrollPanel2>();
                int newIndex = 0;
                List<TaskInfo> listNewRewardInfo = Singleton<TaskMgr>.Instance.ListNewbieReward;
                for (int i = 0; i < listNewRewardInfo.Count; i++)
                {
                    if (listNewRewardInfo[i].taskId == taskId)
                    {
                        newIndex = i;
                        break;
                    }
                }
                scrollPanelNew.UpdateCell(newIndex, fillNewbieRewardCell);
                View.SetLabelText(txt_newbie_progress, Singleton<TaskMgr>.Instance.NewbieProgress.ToString());
                break;
            case TaskType.Chongzhi:
                UIScrollPanel2 scrollPanelRecharge = scp_recharge_rewards.GetComponent<UIScrollPanel2>();
                int rechargeIndex = 0;
                List<TaskInfo> listRechargeRewardInfo = Singleton<TaskMgr>.Instance.ListRechargeReward;
                for (int index = 0; index < listRechargeRewardInfo.Count; index++)
                {
                    if (listRechargeRewardInfo[index].taskId == taskId)
                    {
                        rechargeIndex = index;
                        break;
                    }
                }
                scrollPanelRecharge.UpdateCell(rechargeIndex, fillRechargeRewardCell);
                View.SetLabelText(txt_recharge_progress, Singleton<TaskMgr>.Instance.RechargeProgress.ToString());
                break;
        }
    }

    /// <summary>
    /// Animates one task's level change in place instead of rebuilding the page. The sign grid gets
    /// a stamp, achievements get a star, and upgrade, newbie and recharge cells get their received
    /// mark.
    /// </summary>
    private void OnTaskLevelUp(long taskId)
    {
        TaskInfo taskInfo = Singleton<TaskMgr>.Instance.GetTaskInfo(taskId);
        TaskCfg taskCfg = TaskCfg.Get(taskInfo.taskTypeId);

        switch (taskCfg.type)
        {
            case TaskType.Qiandao :

                // 先变灰
                int updateLevelId = Singleton<TaskMgr>.Instance.GetPrevLevelId(taskInfo.taskTypeId);

                // 检测调用该类型任务是否已经是最后一个
                if (taskInfo.rewarded)
                {
                    // When the task reports rewarded, the last Qiandao id in GetTaskTypeIdsByType
                    // order is stamped instead of the previous level's id.
                    List<int> listTaskTypeId = Singleton<TaskMgr>.Instance.GetTaskTypeIdsByType(TaskType.Qiandao);
                    updateLevelId = listTaskTypeId[listTaskTypeId.Count - 1];
                }

                foreach (var signReward in m_sign_reward_grids)
                {
                    int taskTypeId = UIContext.Get<int>(signReward);

                    if (taskTypeId == updateLevelId)
                    {
                        // 领取动画
                        GSignRewardGrid gSignRewardGrid = signReward.GetComponent<GSignRewardGrid>();

                        gSignRewardGrid.m_received.SetActive(true);
						// The coroutine belongs to this panel, so deactivating the panel's
						// GameObject stops the animation partway.
						StartCoroutine(Utils.CastGameObject(gSignRewardGrid.m_received, 8.0f, 0.0f, 0.3f));
						m_sign_effect.SetActive(false);
                        if (mCurSignTaskTypeId == updateLevelId)
                        {
                            m_sign_reward_received.SetActive(true);
                            btn_get_sign_reward.SetActive(false);

                        }
                    }
                    // Grids with a larger type id lose their received mark, which relies on
                    // Qiandao type ids increasing along the grid order. Example: with ids 101, 102
                    // and 103, stamping 102 clears the mark on 103.
                    if (taskTypeId > updateLevelId)
                    {
                        // 灰色框
                        GSignRewardGrid gSignRewardGrid = signReward.GetComponent<GSignRewardGrid>();
                        gSignRewardGrid.m_received.SetActive(false);
                    }
                }
                break;
            case TaskType.Shengji :
                UIScrollPanel2 scrollPanel = scp_upgrade_rewards.GetComponent<UIScrollPanel2>();
                List<TaskInfo> listUpgradeRewardInfo = Singleton<TaskMgr>.Instance.ListUpgradeReward;
                int index = 0;
                for (int i = 0; i < listUpgradeRewardInfo.Count; i++)
                {
                    if (listUpgradeRewardInfo[i].taskId == taskId)
                    {
                        index = i;
                        break;
                    }
                }
                // The level-up callbacks for upgrade, newbie and recharge only flip the button and
                // received mark and play the animation. They do not redraw the rewards or
                // description.
                scrollPanel.UpdateCell(index, fillUpgradeRewardCellLevelUp);
                break;
            case TaskType.Chengjiu :
                UIScrollPanel2 scrollPanelAchievent = scp_achievement_rewards.GetComponent<UIScrollPanel2>();
                List<TaskInfo> listAchievementInfo = Singleton<TaskMgr>.Instance.ListAchievement;
                int achieveIndex = 0;
                for (int i = 0; i < listAchievementInfo.Count; i++)
                {
                    if (taskId == listAchievementInfo[i].taskId)
                    {
                        achieveIndex = i;
                        break;
                    }
                }
                scrollPanelAchievent.UpdateCell(achieveIndex, fillAchievementRewardCellLevelUp);
                break;
            case TaskType.Kaifu:
                UIScrollPanel2 scrollPanelNew = scp_newbie_rewards.GetComponent<UIScrollPanel2>();
                List<TaskInfo> listNewbieRewardInfo = Singleton<TaskMgr>.Instance.ListNewbieReward;
                int newIndex = 0;
                for (int i = 0; i < listNewbieRewardInfo.Count; i++)
                {
                    if (listNewbieRewardInfo[i].taskId == taskId)
                    {
                        newIndex = i;
                        break;
                    }
                }
                scrollPanelNew.UpdateCell(newIndex, fillNewbieRewardCellLevelUp);
                View.SetLabelText(txt_newbie_progress, Singleton<TaskMgr>.Instance.NewbieProgress.ToString());
                break;
            case TaskType.Chongzhi:
                UIScrollPanel2 scrollPanelRecharge = scp_recharge_rewards.GetComponent<UIScrollPanel2>();
                List<TaskInfo> listRechargeRewardInfo = Singleton<TaskMgr>.Instance.ListRechargeReward;
                int rechargeIndex = 0;
                for (int i = 0; i < listRechargeRewardInfo.Count; i++)
                {
                    if (listRechargeRewardInfo[i].taskId == taskId)
                    {
                        rechargeIndex = i;
                        break;
                    }
                }
                scrollPanelRecharge.UpdateCell(rechargeIndex, fillRechargeRewardCellLevelUp);
                View.SetLabelText(txt_recharge_progress, Singleton<TaskMgr>.Instance.RechargeProgress.ToString());
                break;
        }
    }

    /// <summary>
    /// Refills the cell, then animates the star just earned. A one-level achievement animates rank
    /// 1. Otherwise the rank of the previous level is animated, or the current level's rank once
    /// the task is claimed. Example: a task now at level 3 whose previous level is 2 animates rank
    /// 1; if it is claimed, completeTaskInfoLevel becomes 3 and rank 2 animates.
    /// </summary>
    private void fillAchievementRewardCellLevelUp(GameObject cell, int index)
    {
        if (index < 0)
        {
            return;
        }
        fillAchievementRewardCell(cell, index);

        List<TaskInfo> listAchievementInfo = Singleton<TaskMgr>.Instance.ListAchievement;
        TaskInfo taskInfo = listAchievementInfo[index];
        TaskCfg taskCfg = TaskCfg.Get(taskInfo.taskTypeId);
        int maxLevel = Singleton<TaskMgr>.Instance.GetMaxLevel(taskCfg.flag);

        GAchievementRewardCell gAchievementRewardCell = cell.GetComponent<GAchievementRewardCell>();

        if (maxLevel == 1)
        {
            GAchievementRank gAchievementRank = gAchievementRewardCell.m_achievement_ranks[1].GetComponent<GAchievementRank>();
			StartCoroutine(Utils.CastGameObject(gAchievementRank.m_achievement_star_enable, 8.0f, 0.0f, 0.3f));
        }
        else
        {
            TaskCfg prevTaskCfg = TaskCfg.Get(Singleton<TaskMgr>.Instance.GetPrevLevelId(taskCfg.id));

            int completeTaskInfoLevel = prevTaskCfg.level;
            if (taskInfo.rewarded)
            {
                completeTaskInfoLevel++;
            }

            GAchievementRank gAchievementRank = gAchievementRewardCell.m_achievement_ranks[completeTaskInfoLevel - 1].GetComponent<GAchievementRank>();
			StartCoroutine(Utils.CastGameObject(gAchievementRank.m_achievement_star_enable, 8.0f, 0.0f, 0.3f));
        }
    }

    /// <summary>
    /// Marks a claimed upgrade cell without a full refill: it hides the claim button, shows the
    /// received mark and plays its animation.
    /// </summary>
    private void fillUpgradeRewardCellLevelUp(GameObject cell, int index)
    {
        if (index < 0)
        {
            return;
        }

        GUpgradeRewardCell gUpgradeRewardCell = cell.GetComponent<GUpgradeRewardCell>();
        gUpgradeRewardCell.btn_get_upgrade_reward.SetActive(false);
        gUpgradeRewardCell.m_upgrade_reward_received.SetActive(true);
		StartCoroutine(Utils.CastGameObject(gUpgradeRewardCell.m_upgrade_reward_received, 8.0f, 0.0f, 0.3f));
    }

    private void fillNewbieRewardCellLevelUp(GameObject cell, int index)
    {
        if (index < 0)
        {
            return;
        }

        GNewbieRewardCell gNewbieRewardCell = cell.GetComponent<GNewbieRewardCell>();
        gNewbieRewardCell.btn_get_newbie_reward.SetActive(false);
        gNewbieRewardCell.m_newbie_reward_received.SetActive(true);
		StartCoroutine(Utils.CastGameObject(gNewbieRewardCell.m_newbie_reward_received, 8.0f, 0.0f, 0.3f));
    }

    private void fillRechargeRewardCellLevelUp(GameObject cell, int index)
    {
        if (index < 0)
        {
            return;
        }

        GRechargeRewardCell gRechargeRewardCell = cell.GetComponent<GRechargeRewardCell>();
        gRechargeRewardCell.btn_get_recharge_reward.SetActive(false);
        gRechargeRewardCell.m_recharge_reward_received.SetActive(true);
		StartCoroutine(Utils.CastGameObject(gRechargeRewardCell.m_recharge_reward_received, 8.0f, 0.0f, 0.3f));
    }

    /// <summary>
    /// The only visible effect is the call to fillSignInfo, which returns at once while
    /// mFilledSignInfo is set. The sign grid is therefore redrawn here only after something has
    /// cleared that flag.
    /// </summary>
    private void OnAddTask(long taskInfoId)
    {
        TaskInfo taskInfo = Singleton<TaskMgr>.Instance.GetTaskInfo(taskInfoId);
        TaskCfg taskCfg = TaskCfg.Get(taskInfo.taskTypeId);

        fillSignInfo();
    }

    private void OnRemoveTask(long taskInfoId)
    {
        TaskInfo taskInfo = Singleton<TaskMgr>.Instance.GetTaskInfo(taskInfoId);
        TaskCfg taskCfg = TaskCfg.Get(taskInfo.taskTypeId);
    }

    /// <summary>
    /// Turns the new-hint marker of the tab named by hintType on or off. Tabs 3 and 4 are touched
    /// only while their track is unfinished, which matches the tabs that fillRewardButtons keeps
    /// visible. Tabs 0 to 2 are taken by position, so m_tabs must list them in sign, upgrade,
    /// achievement order.
    /// </summary>
    private void OnUpdateHint(MainPanel.HintType hintType, bool show)
    {
        int index = 0;
        GRewardButtonCell gSignReward = m_tabs[index++].GetComponent<GRewardButtonCell>();
        GRewardButtonCell gUpgradeReward = m_tabs[index++].GetComponent<GRewardButtonCell>();
        GRewardButtonCell gAchievement = m_tabs[index++].GetComponent<GRewardButtonCell>();

        GRewardButtonCell gNewbie = null;
        if (!Singleton<TaskMgr>.Instance.IsNewbieFinished)
        {
            gNewbie = m_tabs[3].GetComponent<GRewardButtonCell>();
        }

        GRewardButtonCell gRecharge = null;
        if (!Singleton<TaskMgr>.Instance.IsRechargeFinished)
        {
            gRecharge = m_tabs[4].GetComponent<GRewardButtonCell>();
        }

        switch (hintType)
        {
            case MainPanel.HintType.SignHint:
                gSignReward.m_new_hint.SetActive(show);
                break;
            case MainPanel.HintType.UpgradeHint:
                gUpgradeReward.m_new_hint.SetActive(show);
                break;
            case MainPanel.HintType.AchievementHint:
                gAchievement.m_new_hint.SetActive(show);
                break;
            case MainPanel.HintType.NewbieHint:
                if (gNewbie == null)
                    break;
                gNewbie.m_new_hint.SetActive(show);
                break;
            case MainPanel.HintType.RechargeHint:
                if (gRecharge == null)
                    break;
                gRecharge.m_new_hint.SetActive(show);
                break;
        }
    }

    void PlayClick()
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
    }

    void PlayGetReward()
    {
        Singleton<AudioMgr>.Instance.PlayEventComplete();
    }

    /// <summary>
    /// Puts claimable achievements (complete and unclaimed) first, then orders each group by
    /// ascending task type id. Despite its name, rewardedX is true for a claimable task, not a
    /// claimed one. Example: a claimable 205 sorts before an in-progress 101. Two in-progress tasks
    /// 205 and 101 compare as 104, which puts 101 first.
    /// </summary>
    private class AchievementRewardComp : IComparer<TaskInfo>
    {
        public int Compare(TaskInfo x, TaskInfo y)
        {
            bool rewardedX = (x.progress >= x.progressMax && !x.rewarded);
            bool rewardedY = (y.progress >= y.progressMax && !y.rewarded);
            if (rewardedX != rewardedY)
            {
                if (rewardedX)
                    return -1;
                else
                    return 1;
            }
            else
            {
                return x.taskTypeId - y.taskTypeId;
            }
        }
    }
}
