/*
 * Shows a bounty list built from WantedCfg, a progress bar, running reward totals and a countdown,
 * all driven by WantedMgr.ReceivedLastId and LeftTime. An entry counts as received when its id is
 * at or below ReceivedLastId. It is claimable only when its id is exactly ReceivedLastId + 1 and
 * the player's record for its stage has a positive rate. A claim click sends the entry id to
 * WantedMgr.GetReward; the answer comes through WantedEvent.OnGetReward, subscribed on show and
 * removed on hide, which shows the reward and refreshes only the two affected rows. Update redraws
 * the countdown at most once per second.
 */
using System;
using UnityEngine;
using packages.msg;

/// <summary>
/// 通缉页面
/// </summary>
public class WantedPanel : View
{
    const int TXT_IS_ALREADY_OVER = 421;

    /// <summary>
    /// realtimeSinceStartup of the last countdown redraw; zeroing it on show lets Update's
    /// one-second gate open on the next frame once the app has run for a second.
    /// </summary>
    float mLastTime;

    GameObject btn_close;

    GameObject scp_wanted;
    GWantedCell m_cell;
    GameObject txt_left_time;
    GameObject[] m_rewards;
    GameObject m_rewardsObj;
    GameObject txt_reward_amount_1;
    GameObject txt_reward_amount_2;
    GameObject txt_reward_amount_3;
    GameObject txt_reward_amount_4;
    GameObject txt_reward_amount_6;
    GameObject txt_reward_amount_5;
    GameObject txt_reward_amount_7;
    GameObject txt_reward_amount_8;
    GameObject pgsb_progress;

    public WantedPanel()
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
        mLastTime = 0;
        WantedEvent.OnGetReward += OnGetReward;
        fillWanteds();
        fillTimeLeft();
        fillProgress();
        fillRewards();
    }

    protected override void onHide(Type childView = null)
    {
        WantedEvent.OnGetReward -= OnGetReward;
    }

    void OnClickClose(GameObject go)
    {
        Hide();
    }

    void fillWanteds()
    {
        var cp = scp_wanted.GetComponent<UIScrollPanel>();
        cp.Clear();

        var selectedIndex = 0;
        var index = 0;
        var wanteds = cfg.WantedCfg.GetAllList();
        // Cells follow GetAllList order; selectedIndex keeps the row whose id equals
        // ReceivedLastId, or row 0 when none matches, e.g. before anything is received.
        foreach (var wached in wanteds)
        {
            GameObject cell = cp.MakeCell();
            cp.AddLast(cell);
            fillWanted(cell.GetComponent<GWantedCell>(), wached.id);

            if (wached.id == Singleton<WantedMgr>.Instance.ReceivedLastId)
                selectedIndex = index;
            index++;
        }

        cp.ReRange();
        cp.MoveTo(selectedIndex);
    }

    void fillWanted(GWantedCell gWantedCell, int wantedId)
    {
        var wanted = cfg.WantedCfg.Get(wantedId);
        var npc = cfg.NpcCfg.Get(wanted.npcTypeId);
        var heroModel = cfg.HeroModelCfg.Get(npc.modelId);
        var stageCfg = cfg.StageCfg.Get(wanted.stageId);
        var chapter = Singleton<ChapterMgr>.Instance.GetChapter(stageCfg.chapterId);
        // rate stays 0 when the player has no chapter or stage record, which keeps the entry from
        // being claimable.
        int rate = 0;
        if (chapter != null)
        {
            var stage = chapter.GetStage(wanted.stageId);
            if (stage != null)
                rate = stage.rate;
        }

        SetLabelText(gWantedCell.txt_reward_amount, "x " + wanted.yuanbao);
        SetLabelText(gWantedCell.txt_title, wanted.name);
        SetUISpriteName(gWantedCell.m_head_icon, heroModel.headAtlas, heroModel.headSprite);
        SetUISpriteName(gWantedCell.m_head_frame, HeroMgr.GetHeadFrameName(npc.quality));

        // With ReceivedLastId 3, entries up to 3 show as received, entry 4 may show the claim
        // button, and entry 5 onward shows its tips.
        var received = wantedId <= Singleton<WantedMgr>.Instance.ReceivedLastId;
        gWantedCell.m_received.SetActive(received);

        var canGetReward = wantedId == Singleton<WantedMgr>.Instance.ReceivedLastId + 1 &&
                           rate > 0;
        gWantedCell.btn_get_reward.SetActive(canGetReward);

        // Tips appear only when the entry is neither received nor claimable, though their text is
        // set in every case.
        gWantedCell.txt_tips.SetActive(!received && !canGetReward);
        SetLabelText(gWantedCell.txt_tips, wanted.tips);

        // The id on the cell root is what OnGetReward reads to find rows, and the id on the button
        // is what OnClickGetReward sends.
        UIContext.Attach(gWantedCell.gameObject, wantedId);
        UIContext.Attach(gWantedCell.btn_get_reward, wantedId);
        // Assignment rather than +=, so refilling a cell leaves a single handler on its button.
        UIEventListener.Get(gWantedCell.btn_get_reward).onClick = OnClickGetReward;
    }

    void OnClickGetReward(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        var wantedId = UIContext.Get<int>(go);
        Singleton<WantedMgr>.Instance.GetReward(wantedId);
    }

    void OnGetReward(int id)
    {
        // Runs before the -1 check, so the bar is redrawn even when the claim is refused.
        fillProgress();
        
        // -1 is the refusal case and shows the alert text instead of a reward.
        if (id == -1)
        {
            AlertBox.Show(TXT_IS_ALREADY_OVER);
            return;
        }

        var wanted = cfg.WantedCfg.Get(id);
        var dropDetail = new DropDetail();
        dropDetail.dropProps[(int)PropType.YUANBAO] = wanted.yuanbao;
        GeneralRewardPanel.RewardContext context = new GeneralRewardPanel.RewardContext();
        context.dropDetail = dropDetail;
        // The reward is shown as a modal view, with the entry's yuanbao as its only drop.
        ViewManager.GetInstance().ShowModalView<GeneralRewardPanel>(-1, context);

        var cp = scp_wanted.GetComponent<UIScrollPanel>();
        var selectedIndex = 0;
        var index = 0;
        // Only the claimed row and the next one change state, so only they are refilled; with id
        // 4, rows 4 and 5 are redrawn and the list scrolls to row 5, or to row 4 when it is the
        // last entry.
        foreach (var cell in cp.ListCell)
        {
            var wantedId = UIContext.Get<int>(cell);
            if (wantedId == id || 
                wantedId == id + 1)
            {
                fillWanted(cell.GetComponent<GWantedCell>(), wantedId);
            }

            if (wantedId == id)
                selectedIndex = index;
            if (wantedId == id+1)
                selectedIndex = index;

            index++;
        }
        cp.MoveTo(selectedIndex);
    }

    void fillTimeLeft()
    {
        // LeftTime is compared with realtimeSinceStartup in seconds and turned into milliseconds,
        // e.g. 3600 s remaining gives 3,600,000, clamped at 0.
        int time = (int)((Singleton<WantedMgr>.Instance.LeftTime - Time.realtimeSinceStartup) * 1000);
        if (time < 0) time = 0;
        string str = Utils.GetClockTime(time);
        
        // The threshold is 43,200,000 ms, so anything under twelve hours, including zero, is drawn
        // red.
        if (time < 12 * 3600 * 1000) // 小于12小时显示红色
        {
            SetLabelText(txt_left_time, str, Color.red);
        }
        else
        {
            SetLabelText(txt_left_time, str);
        }
    }

    void Update()
    {
        // The countdown is refreshed at most once per second and left as it is between refreshes.
        if (Time.realtimeSinceStartup - mLastTime < 1.0f)
            return;

        fillTimeLeft();
        mLastTime = Time.realtimeSinceStartup;
    }

    void fillProgress()
    {
        //finished,一种奇葩的说法
        if (Singleton<WantedMgr>.Instance.ReceivedLastId > 0)
        {
            // The bar takes the progress value of the last received entry; with nothing received
            // it is set to 0.
            var wantedFinished = cfg.WantedCfg.Get(Singleton<WantedMgr>.Instance.ReceivedLastId);
            SetProgressBar(pgsb_progress, (float)wantedFinished.progress);
        }
        else
        {
            SetProgressBar(pgsb_progress, 0);
        }
    }

    void fillRewards()
    {
        // Each label shows a running total of yuanbao, e.g. entries of 10, 20 and 30 give 10, 30
        // and 60.
        var rewardsFromConfig = new int[cfg.WantedCfg.GetAllList().Count];
        int total = 0;
        for (var i = 0; i < rewardsFromConfig.Length; i++)
        {
            total += cfg.WantedCfg.GetAllList()[i].yuanbao;
            rewardsFromConfig[i] = total;
        }

        for (var i = 0; i < m_rewards.Length; i++)
        {
            // Labels past the number of config entries are left untouched, and entries past the
            // number of labels are not shown.
            if (i >= rewardsFromConfig.Length)
                continue;
            SetLabelText(m_rewards[i], rewardsFromConfig[i].ToString());
        }
    }

    protected override void Awake()
    {
        base.Awake();
        btn_close = transform.Find("main/btn_close").gameObject;;
        scp_wanted = transform.Find("main/jiangli/scp_wanted").gameObject;;
        m_cell = View.AddComponentIfNotExist<GWantedCell>(transform.Find("main/jiangli/scp_wanted/panel/m_cell").gameObject);
        txt_left_time = transform.Find("main/jindutiao/daojishi/txt_left_time").gameObject;;
        // m_rewards is the object array of the UIGameObjectList on this node; fillRewards writes
        // into it in order.
        m_rewards = transform.Find("main/jindutiao/jiangli/m_rewards").GetComponent<UIGameObjectList>().objects;
        m_rewardsObj = transform.Find("main/jindutiao/jiangli/m_rewards").gameObject;;
        txt_reward_amount_1 = transform.Find("main/jindutiao/jiangli/jiangli1/txt_reward_amount_1").gameObject;;
        txt_reward_amount_2 = transform.Find("main/jindutiao/jiangli/jiangli2/txt_reward_amount_2").gameObject;;
        txt_reward_amount_3 = transform.Find("main/jindutiao/jiangli/jiangli3/txt_reward_amount_3").gameObject;;
        txt_reward_amount_4 = transform.Find("main/jindutiao/jiangli/jiangli4/txt_reward_amount_4").gameObject;;
        txt_reward_amount_6 = transform.Find("main/jindutiao/jiangli/jiangli6/txt_reward_amount_6").gameObject;;
        txt_reward_amount_5 = transform.Find("main/jindutiao/jiangli/jiangli5/txt_reward_amount_5").gameObject;;
        txt_reward_amount_7 = transform.Find("main/jindutiao/jiangli/jiangli7/txt_reward_amount_7").gameObject;;
        txt_reward_amount_8 = transform.Find("main/jindutiao/jiangli/jiangli8/txt_reward_amount_8").gameObject;;
        pgsb_progress = transform.Find("main/jindutiao/pgsb_progress").gameObject;;
        ViewManager.GetInstance().addView(this);
    }
}
