/*
 * Keeps the three periodic activities in sync with the server and tells listeners when they
 * change. Init subscribes every handler, so it must run before any activity message arrives. Info
 * messages replace a whole activity state, total-changed messages update only the counter, and
 * reward replies add the claimed id before raising the reward and hint callbacks. The CanGet
 * methods compare the cached counters against every configured tier to decide whether a hint
 * should show. The public Get methods only send requests; local state changes when the reply
 * handler runs.
 */
using System.Collections.Generic;

public class RoutineActivityMgr : Singleton<RoutineActivityMgr>
{
    private XingyunJialin mXingyunJiaLin = new XingyunJialin();
    private ChongzhiSongli mChongzhiSongli = new ChongzhiSongli();
    private XiulianDashi mXiulianDashi = new XiulianDashi();

    public XingyunJialin Xingyunjialin
    {
        get { return mXingyunJiaLin; }
    }

    public ChongzhiSongli Chongzhisongli
    {
        get { return mChongzhiSongli; }
    }

    public XiulianDashi Xiuliandashi
    {
        get { return mXiulianDashi; }
    }

    public void Init()
    {
        activity.msg.SActivityInfo.handler += OnSActivityInfo;

        activity.msg.SConsumeInfo.handler += OnSConsumeInfo;
        activity.msg.SConsumeTotalChanged.handler += OnSConsumeTotalChanged;
        activity.msg.SGetConsumeReward.handler += OnSGetConsumeReward;

        activity.msg.SChargeInfo.handler += OnSChargeInfo;
        activity.msg.SChargeTotalChanged.handler += OnSChargeTotalChanged;

        activity.msg.SXiuLianInfo.handler += OnSXiuLianInfo;
        activity.msg.SXiuLianTotalChanged.handler += OnSXiuLianTotalChanged;
       
        activity.msg.SGetChargeBonus.handler += OnSGetChargeBonus;
        activity.msg.SGetChargeReward.handler += OnSGetChargeReward;

        activity.msg.SGetXiuLianReward.handler += OnSGetXiuLianReward;

        OnlineEvent.OnCloseSession += OnCloseSession;
    }

    /// <summary>
    /// Only the open flags are cleared; counters, bonus and claimed sets keep their last values
    /// until fresh info messages arrive.
    /// </summary>
    void OnCloseSession()
    {
        Xingyunjialin.isOpen = false;
        Chongzhisongli.isOpen = false;
        Xiuliandashi.isOpen = false;
    }

    /// <summary>
    /// 活动有变化时，服务器会主动推送活动信息。
    /// </summary>
    void OnSActivityInfo(activity.msg.SActivityInfo msg)
    {
        // The activity is chosen by the configured type of msg.id; an unknown type changes no
        // state, but the start or end callback below still fires.
        cfg.PeriodActivityCfg periodInfo = cfg.PeriodActivityCfg.Get(msg.id);

        switch (periodInfo.type)
        {
            case (int)cfg.EPeriodActivityType.CHARGE:
                mChongzhiSongli.isOpen = msg.open;
                // Converts the server's remaining time into a deadline by adding the current
                // realtime clock in milliseconds, rounded by the +0.5f before the int cast. For
                // example, msg.time 60000 at 12.3456 s gives 60000 + 12346 = 72346.
                mChongzhiSongli.leftTime = msg.time + (int)(UnityEngine.Time.realtimeSinceStartup * 1000 + 0.5f);
                mChongzhiSongli.startTime = msg.startTime;
                mChongzhiSongli.endTime = msg.endTime;
                break;
            case (int)cfg.EPeriodActivityType.CONSUME:
                mXingyunJiaLin.isOpen = msg.open;
                mXingyunJiaLin.leftTime = msg.time + (int)(UnityEngine.Time.realtimeSinceStartup * 1000 + 0.5f);
                mXingyunJiaLin.startTime = msg.startTime;
                mXingyunJiaLin.endTime = msg.endTime;
                break;
            case (int)cfg.EPeriodActivityType.XIULIAN:
                mXiulianDashi.isOpen = msg.open;
                mXiulianDashi.leftTime = msg.time + (int)(UnityEngine.Time.realtimeSinceStartup * 1000 + 0.5f);
                mXiulianDashi.startTime = msg.startTime;
                mXiulianDashi.endTime = msg.endTime;
                break;
            default:
                break;
        }
        // Fires for every activity message, whichever activity it concerns, so listeners cannot
        // tell from the callback which activity opened or closed.
        if (msg.open)
        {
            if (RoutineActivityEvent.OnActivityStart != null)
            {
                RoutineActivityEvent.OnActivityStart();
            }
        }
        else
        {
            if (RoutineActivityEvent.OnActivityEnd != null)
            {
                RoutineActivityEvent.OnActivityEnd();
            }
        }
    }

    void OnSConsumeInfo(activity.msg.SConsumeInfo msg)
    {
        mXingyunJiaLin.yuanbaoUsed = msg.total;
        // Replaces the claimed set with a new copy of the server list instead of merging it, so
        // ids claimed only locally are dropped.
        mXingyunJiaLin.setRewarded = new HashSet<int>(msg.rewarded);
        if (RoutineActivityEvent.OnUpdateXingyunjialinInfo != null)
        {
            RoutineActivityEvent.OnUpdateXingyunjialinInfo();
        }
    }

    void OnSConsumeTotalChanged(activity.msg.SConsumeTotalChanged msg)
    {
        // Only the total is updated; the claimed set is left as it is.
        mXingyunJiaLin.yuanbaoUsed = msg.total;
        if (RoutineActivityEvent.OnUpdateXingyunjialinInfo != null)
        {
            RoutineActivityEvent.OnUpdateXingyunjialinInfo();
        }
    }

    /// <summary>
    /// 领取消费返元宝奖励
    /// </summary>
    public void GetXingyunJialinReward(int id)
    {
        activity.msg.CGetConsumeReward msg = new activity.msg.CGetConsumeReward();
        msg.id = id;

        OnlineMgr.Ins.Send(msg, typeof(activity.msg.SGetConsumeReward));
    }

    void OnSGetConsumeReward(activity.msg.SGetConsumeReward msg)
    {
        // The id is recorded before the callbacks so that any listener calling
        // CanGetXingyunjialinReward already sees it as claimed; adding an id twice has no effect.
        mXingyunJiaLin.setRewarded.Add(msg.id);

        if (RoutineActivityEvent.OnGetXingyunjialinReward != null)
        {
            RoutineActivityEvent.OnGetXingyunjialinReward(msg.id, msg.dropDetail);
        }

        if (RoutineActivityEvent.OnUpdateXingyunjialinHint != null)
        {
            RoutineActivityEvent.OnUpdateXingyunjialinHint();
        }
    }

    /// <summary>
    /// 若有奖励未领取，返回true。
    /// </summary>
    public bool CanGetXingyunjialinReward()
    {
        // Returns at the first configured tier whose threshold is met and whose id is unclaimed.
        // For example, with 500 used, tier 1 (300, claimed) is skipped and tier 2 (500, unclaimed)
        // returns true.
        foreach (cfg.ConsumeActivityCfg item in cfg.ConsumeActivityCfg.GetAll().Values)
        {
            if (mXingyunJiaLin.yuanbaoUsed >= item.num && !mXingyunJiaLin.setRewarded.Contains(item.id))
            {
                return true;
            }
        }
        return false;
    }

    void OnSChargeInfo(activity.msg.SChargeInfo msg)
    {
        mChongzhiSongli.yuanbaoCharged = msg.total;
        mChongzhiSongli.bonus = msg.bonus;
        mChongzhiSongli.setRewarded = new HashSet<int>(msg.rewarded);
        if (RoutineActivityEvent.OnUpdateChongzhisongliInfo != null)
        {
            RoutineActivityEvent.OnUpdateChongzhisongliInfo();
        }
    }

    void OnSChargeTotalChanged(activity.msg.SChargeTotalChanged msg)
    {
        // The bonus is estimated locally from the increase, and integer division truncates each
        // step separately. For example, going from 95 to 112 gives inc 17 and adds 1; two separate
        // increases of 5 add nothing.
        int inc = msg.total - mChongzhiSongli.yuanbaoCharged;
        mChongzhiSongli.yuanbaoCharged = msg.total;
        mChongzhiSongli.bonus += inc / 10;
        if (RoutineActivityEvent.OnUpdateChongzhisongliInfo != null)
        {
            RoutineActivityEvent.OnUpdateChongzhisongliInfo();
        }
    }

    /// <summary>
    /// 获取充值送奖励。
    /// </summary>
    public void GetChongzhiSongliReward(int id)
    {
        activity.msg.CGetChargeReward msg = new activity.msg.CGetChargeReward();
        msg.id = id;

        OnlineMgr.Ins.Send(msg, typeof(activity.msg.SGetChargeReward));
    }

    void OnSGetChargeReward(activity.msg.SGetChargeReward msg)
    {
        mChongzhiSongli.setRewarded.Add(msg.id);

        if (RoutineActivityEvent.OnGetChongzhisongliReward != null)
        {
            RoutineActivityEvent.OnGetChongzhisongliReward(msg.id, msg.dropDetail);
        }

        if (RoutineActivityEvent.OnUpdateChongzhisongliHint != null)
        {
            RoutineActivityEvent.OnUpdateChongzhisongliHint();
        }
    }

    /// <summary>
    /// 领取大话费。
    /// </summary>
    public void GetChongzhiSongliBonus()
    {
        // Sends nothing while no bonus is cached locally.
        if (mChongzhiSongli.bonus <= 0)
        {
            return;
        }
        OnlineMgr.Ins.Send(new activity.msg.CGetChargeBonus(), typeof(activity.msg.SGetChargeBonus));
    }

    void OnSGetChargeBonus(activity.msg.SGetChargeBonus msg)
    {
        // The callback receives the amount reported by the server before the local bonus is
        // cleared and the info and hint callbacks refresh.
        if (RoutineActivityEvent.OnGetChongzhisongliBonus != null)
        {
            RoutineActivityEvent.OnGetChongzhisongliBonus(msg.num);
        }

        mChongzhiSongli.bonus = 0;
        if (RoutineActivityEvent.OnUpdateChongzhisongliInfo != null)
        {
            RoutineActivityEvent.OnUpdateChongzhisongliInfo();
        }
        if (RoutineActivityEvent.OnUpdateChongzhisongliHint != null)
        {
            RoutineActivityEvent.OnUpdateChongzhisongliHint();
        }
    }

    /// <summary>
    /// 根据充值领取和大话费中的信息，判断是否可以领取奖励。
    /// 若可以领取奖励，返回true，否则返回false.
    /// </summary>
    public bool CanGetChongzhisongliRewardOrBonus()
    {
        // A pending bonus alone is enough to show the hint, so no configured tier is checked in
        // that case.
        if (mChongzhiSongli.bonus > 0)
        {
            return true;
        }

        foreach (cfg.ChargeActivityCfg item in cfg.ChargeActivityCfg.GetAll().Values)
        {
            if (mChongzhiSongli.yuanbaoCharged >= item.num && !mChongzhiSongli.setRewarded.Contains(item.id))
            {
                return true;
            }
        }
        return false;
    }

    void OnSXiuLianInfo(activity.msg.SXiuLianInfo msg)
    {
        mXiulianDashi.num = msg.total;
        // Like the other info handlers, this overwrites both the counter and the claimed set from
        // the server.
        mXiulianDashi.setRewarded = new HashSet<int>(msg.rewarded);
        if (RoutineActivityEvent.OnUpdateXiuliandashiInfo != null)
        {
            RoutineActivityEvent.OnUpdateXiuliandashiInfo();
        }
    }

    void OnSXiuLianTotalChanged(activity.msg.SXiuLianTotalChanged msg)
    {
        mXiulianDashi.num = msg.total;
        if (RoutineActivityEvent.OnUpdateXiuliandashiInfo != null)
        {
            RoutineActivityEvent.OnUpdateXiuliandashiInfo();
        }
    }

    /// <summary>
    /// 获取修炼大师的活动奖励。
    /// </summary>
    public void GetXiulianDashiReward(int id)
    {
        activity.msg.CGetXiuLianReward msg = new activity.msg.CGetXiuLianReward();
        msg.id = id;

        OnlineMgr.Ins.Send(msg, typeof(activity.msg.SGetXiuLianReward));
    }

    void OnSGetXiuLianReward(activity.msg.SGetXiuLianReward msg)
    {
        mXiulianDashi.setRewarded.Add(msg.id);

        if (RoutineActivityEvent.OnGetXiuliandashiReward != null)
        {
            RoutineActivityEvent.OnGetXiuliandashiReward(msg.id, msg.dropDetail);
        }

        if (RoutineActivityEvent.OnUpdateXiuliandashiHint != null)
        {
            RoutineActivityEvent.OnUpdateXiuliandashiHint();
        }
    }

    /// <summary>
    /// 若有修炼大师奖励可领取，则返回true。否则返回false.
    /// </summary>
    public bool CanGetXiuliandashiReward()
    {
        // Uses the same rule as the other checks: the counter must reach the tier's num and the
        // tier id must be absent from the claimed set.
        foreach (cfg.XiuLianActivityCfg item in cfg.XiuLianActivityCfg.GetAll().Values)
        {
            if (mXiulianDashi.num >= item.num && !mXiulianDashi.setRewarded.Contains(item.id))
            {
                return true;
            }
        }
        return false;
    }
}
