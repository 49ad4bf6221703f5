/*
 * Runs a timed activity panel whose reward tiers come from ConsumeActivityCfg and whose progress
 * is RoutineActivityMgr.Xingyunjialin.yuanbaoUsed. fillRewards hands the tier count and fillCell
 * to a UIScrollPanel2, and fillCell marks each row as received, claimable or locked from
 * setRewarded and yuanbaoUsed. Two RoutineActivityEvent callbacks are assigned on show and cleared
 * on hide, while OnActivityEnd is added and removed. A claim click sends the tier id to
 * GetXingyunJialinReward; the reply shows the drop and updates that one row. An info update
 * rebuilds everything, and the end of the activity closes the panel after an alert.
 */
using System;
using UnityEngine;
using cfg;
using packages.msg;

/// <summary>
/// 活动：星运嘉年华
/// </summary>
public class XingyunJialinPanel : View
{
    const int TXT_DATE_TIME = 423;
    const int TXT_ACTIVITY_END = 425;

    /// <summary>
    /// realtimeSinceStartup of the last countdown redraw, used by Update to redraw once per second.
    /// </summary>
    float mLastTime;

    GameObject btn_close;

    GameObject txt_consume;
    GameObject txt_time_duration;
    GameObject txt_left_time;
    GameObject scp_consume_rewards;
    GXingyunJialinRewardCell m_cell;

    public XingyunJialinPanel()
    {
    }
    
    protected override void onInit()
    {
        layer = LAYER_DIALOG;
        UIEventListener.Get(btn_close).onClick = OnClickClose;
    }
    
    protected override void onDestroy()
    {
    }
    
    protected override void onShow(object param = null, Type childView = null)
    {
        // Plain assignment replaces any earlier handler; onHide sets these back to null.
        RoutineActivityEvent.OnGetXingyunjialinReward = OnGetXingyunjialinReward;
        RoutineActivityEvent.OnUpdateXingyunjialinInfo = OnUpdateXingyunjialinInfo;
        RoutineActivityEvent.OnActivityEnd += OnActivityEnd;

        fillRewards();
        fillInfo();
    }
    
    protected override void onHide(Type childView = null)
    {
        RoutineActivityEvent.OnGetXingyunjialinReward = null;
        RoutineActivityEvent.OnUpdateXingyunjialinInfo = null;
        RoutineActivityEvent.OnActivityEnd -= OnActivityEnd;
    }

    void Update()
    {
        var now = Time.realtimeSinceStartup;
        if (now - mLastTime < 1.0f)
            return;
        mLastTime = now;

        fillLeftTime();
    }

    void OnClickClose(GameObject go)
    {
        Hide();
    }

    void fillRewards()
    {
        var cp = scp_consume_rewards.GetComponent<UIScrollPanel2>();
        cp.Clear();

        int count = ConsumeActivityCfg.GetAll().Count;
        // The scroll panel calls fillCell with a row's GameObject and its index into GetAllList.
        cp.Reset(count, fillCell);
    }

    void fillCell(GameObject cell, int index)
    {
        // Negative indices are ignored.
        if (index < 0) return;

        var info = Singleton<RoutineActivityMgr>.Instance.Xingyunjialin;
        var cfg = ConsumeActivityCfg.GetAllList()[index];
        // Only the first entry of the tier's drop list is drawn in the reward grid.
        var All = Singleton<ItemMgr>.Instance.GetDropDetailInfo(cfg.dropId);

        var m_cell = cell.GetComponent<GXingyunJialinRewardCell>();
        Utils.FillReward(m_cell.m_reward.GetComponent<GRewardGrid>(), All[0]);

        SetLabelText(m_cell.txt_reward_desc, cfg.num.ToString());

        // Received wins: a tier in setRewarded never shows the button, whatever yuanbaoUsed is.
        var received = info.setRewarded.Contains(cfg.id);
        if (received)
        {
            //已领取
            m_cell.m_reward_received.SetActive(true);
            m_cell.btn_get_reward.SetActive(false);
            m_cell.m_can_not_get.SetActive(false);
        }
        else
        {
            m_cell.m_reward_received.SetActive(false);
            // A tier unlocks once spending reaches its num, e.g. yuanbaoUsed 500 unlocks a 300
            // tier but not a 1000 tier.
            if (info.yuanbaoUsed >= cfg.num)
            {
                //可以领取
                m_cell.btn_get_reward.SetActive(true);
                m_cell.m_can_not_get.SetActive(false);
                UIEventListener.Get(m_cell.btn_get_reward).onClick = OnGetReward;
                // Stores the tier id on the button for OnGetReward to read back.
                UIContext.Attach(m_cell.btn_get_reward, cfg.id);
            }
            else
            {
                //不可领取
                m_cell.btn_get_reward.SetActive(false);
                m_cell.m_can_not_get.SetActive(true);
            }
        }
    }
    
    void OnGetReward(GameObject go)
    {
        int id = UIContext.Get<int>(go);
        Singleton<RoutineActivityMgr>.Instance.GetXingyunJialinReward(id);
    }

    void fillInfo()
    {
        var info = Singleton<RoutineActivityMgr>.Instance.Xingyunjialin;

        SetLabelText(txt_consume, info.yuanbaoUsed.ToString());
        
        // startTime and endTime pass through Utils.GetTicksFromJavaTime and are formatted with the
        // TXT_DATE_TIME text.
        DateTime startTime = new DateTime(Utils.GetTicksFromJavaTime(info.startTime));
        DateTime endTime = new DateTime(Utils.GetTicksFromJavaTime(info.endTime));
        string timeDuration = Utils.GetString(TXT_DATE_TIME, startTime) + " - " + Utils.GetString(TXT_DATE_TIME, endTime);
        SetLabelText(txt_time_duration, timeDuration);

        fillLeftTime();
    }

    void fillLeftTime()
    {
        var info = Singleton<RoutineActivityMgr>.Instance.Xingyunjialin;
        // leftTime is in milliseconds, set against realtimeSinceStartup scaled to milliseconds,
        // less 0.5 before truncation; leftTime 90,000 at 30 s gives 59,999, and negatives clamp to
        // 0.
        long timeLeft = (long)(info.leftTime - Time.realtimeSinceStartup * 1000 - 0.5f);
        if (timeLeft < 0) timeLeft = 0;
        SetLabelText(txt_left_time, Utils.GetClockTime((int)timeLeft));
    }

    void OnGetXingyunjialinReward(int id, DropDetail dropDetail)
    {
        GeneralRewardPanel.RewardContext rewardContext = new GeneralRewardPanel.RewardContext();
        rewardContext.dropDetail = dropDetail;
        // Uses ShowView, not the modal form.
        ViewManager.GetInstance().ShowView<GeneralRewardPanel>(-1, rewardContext);

        // Finds the list index of the claimed id and updates that row only; an id missing from the
        // config updates nothing.
        for (var i=0; i<ConsumeActivityCfg.GetAllList().Count; i++)
        {
            var cfg = ConsumeActivityCfg.GetAllList()[i];
            if (cfg.id == id)
            {
                var cp = scp_consume_rewards.GetComponent<UIScrollPanel2>();
                cp.UpdateCell(i, fillUpdateCell);
                break;
            }
        }
    }
    
    void fillUpdateCell(GameObject cell, int index)
    {
        var m_cell = cell.GetComponent<GXingyunJialinRewardCell>();

        // Sets the received state directly instead of rereading activity info.
        m_cell.btn_get_reward.SetActive(false);
        m_cell.m_reward_received.SetActive(true);
        
        // Starts the Utils.CastGameObject coroutine on the received marker.
        StartCoroutine(Utils.CastGameObject(m_cell.m_reward_received, 8, 0, 0.3f));
    }

    void OnUpdateXingyunjialinInfo()
    {
        // Rebuilds the labels and every row from the latest activity info.
        fillInfo();
        fillRewards();
    }

    void OnActivityEnd()
    {
        AlertBox.Show(TXT_ACTIVITY_END);
        Hide();
    }
    
    protected override void Awake()
    {
        base.Awake();

        btn_close = transform.Find("btn_close").gameObject;

        txt_consume = transform.Find("nxiaofeishu/txt_consume").gameObject;;
        txt_time_duration = transform.Find("shijian/txt_time_duration").gameObject;;
        txt_left_time = transform.Find("shijian/txt_left_time").gameObject;;
        scp_consume_rewards = transform.Find("libao/scp_consume_rewards").gameObject;;
        m_cell = View.AddComponentIfNotExist<GXingyunJialinRewardCell>(transform.Find("libao/scp_consume_rewards/panel/m_cell").gameObject);
        ViewManager.GetInstance().addView(this);
    }
}
