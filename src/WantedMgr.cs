/*
 * Tracks a bounty-style task whose rewards are claimed in increasing id order and whose status
 * comes from server messages. A status message opens it, stores the last claimed id and turns the
 * remaining time into a deadline. Reward replies advance that id and recompute the main-panel hint
 * through ShowHint.
 */
using UnityEngine;
using System.Collections.Generic;
using activity.msg;
using cfg;

public class WantedMgr : Singleton<WantedMgr>
{
    public bool IsOver { get; protected set; }

    /// <summary>
    /// 上次返回奖励领取到哪个id
    /// </summary>
    public int ReceivedLastId { get; protected set; }

    /// <summary>
    /// Deadline in seconds on the realtime-since-startup clock, truncated by the int cast. For
    /// example, timeleft 300 at 12.7 s gives 313.
    /// </summary>
    public int LeftTime = 0;

    public void Init()
    {
        // Starts closed, so ShowHint returns false until a status message arrives.
        IsOver = true;
        SZhengZhan.handler += OnSZhengZhan;
        SGetZhengZhanAward.handler += OnSGetZhengZhanAward;
    }

    void OnSZhengZhan(SZhengZhan msg)
    {
        ReceivedLastId = msg.id;
        LeftTime = (int)(msg.timeleft + Time.realtimeSinceStartup + 1);
        IsOver = false;
    }

    /// <summary>
    /// 领取悬赏令的奖励
    /// </summary>
    public void GetReward(int id)
    {
        CGetZhengZhanAward msg = new CGetZhengZhanAward();
        msg.id = id;
        OnlineMgr.Ins.Send(msg, typeof(SGetZhengZhanAward));
    }

    void OnSGetZhengZhanAward(SGetZhengZhanAward msg)
    {
        // A reply id of zero or less leaves the progress unchanged, but the callback and hint
        // refresh still run.
        if (msg.id > 0)
        {
            ReceivedLastId = msg.id;
        }
        if (WantedEvent.OnGetReward != null)
        {
            WantedEvent.OnGetReward(msg.id);
        }

        if (RoleEvent.updateHint != null)
        {
            RoleEvent.updateHint(MainPanel.HintType.Wanted, ShowHint());
        }
    }

    /// <summary>
    /// 是否有可领的奖励
    /// </summary>
    public bool ShowHint()
    {
        if (IsOver)
        {
            return false;
        }

        List<WantedCfg> list = WantedCfg.GetAllList();
        foreach (WantedCfg item in list)
        {
            // Entries at or below the last claimed id count as already taken.
            if (item.id <= ReceivedLastId)
            {
                continue;
            }
            StageCfg stage = StageCfg.Get(item.stageId);
            Chapter chapter = ChapterMgr.Instance.GetChapter(stage.chapterId);
            // A missing chapter or stage counts as rate 0, and a positive rate on any later
            // entry's stage makes a reward claimable.
            int rate = 0;
            if (chapter != null)
            {
                Stage s = chapter.GetStage(item.stageId);
                if (s != null)
                {
                    rate = s.rate;
                }
            }
            if (rate > 0)
            {
                return true;
            }
        }

        return false;
    }
}

public class WantedEvent
{
    public static Utils.IntDelegate OnGetReward;
}
