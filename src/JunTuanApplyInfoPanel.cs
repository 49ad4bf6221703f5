/*
 * Shows the pending join requests for a JunTuan and lets a manager accept or reject one at a time.
 * onShow subscribes to the server replies and sends CReviewApplyInfo only when JunTuanMgr reports
 * the player is a manager. The SReviewApplyInfo reply copies its members into list and rebuilds
 * the scroll panel through FillCell. Clicking a cell stores that entry's roleId in memberId, the
 * single shared selection that the agree and reject buttons send. When a confirm or deny reply
 * arrives, the selected entry is removed locally and the list is redrawn, and onHide removes every
 * handler onShow added.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 军团请求加入面板
/// </summary>
public class JunTuanApplyInfoPanel : View
{
    /// <summary>
    /// Tip ids passed to AlertBox.Show when a precondition in one of the button handlers fails.
    /// </summary>
    const int NOT_MANAGER_TIP = 1206;
    const int EMPTY_AGREE_MEMBER = 1207;
    const int EMPTY_DENY_MEMBER = 1208;
    const int MAX_TUANYUAN_TIP = 1241;


    /// <summary>
    /// roleId of the selected applicant; 0 means nothing is selected, which the agree and reject
    /// handlers test with memberId &lt;= 0.
    /// </summary>
    long memberId;
    /// <summary>
    /// Local copy of the latest SReviewApplyInfo member list; it stays null until the first reply
    /// arrives, which is why RemoveApplyInfo checks for null.
    /// </summary>
    List<juntuan.msg.JunTuanMember> list;
    UIScrollPanel2 uiScrollPanel2;

    GameObject btn_agree;
    GameObject btn_autoApply;
    GameObject m_ck;
    GameObject btn_close;
    GameObject btn_reject;
    GameObject txt_num;
    GameObject m_mask;
    GameObject m_scroll;
    GApplyInfo m_cell;
    


    protected override void onInit()
    {
        layer = LAYER_DIALOG;

        UIEventListener.Get(btn_close).onClick = OnClickClose;
        UIEventListener.Get(btn_agree).onClick = OnClickAgree;
        UIEventListener.Get(btn_reject).onClick = OnClickReject;
        UIEventListener.Get(btn_autoApply).onClick = OnClickAutoApply;
        uiScrollPanel2 = m_scroll.GetComponent<UIScrollPanel2>();
    }

    protected override void onDestroy()
    {

    }
    protected override void onShow(object param = null, System.Type childView = null)
    {
        // Clears the selection and the scroll content so a reopened panel does not show the
        // previous rows before the new reply arrives.
        memberId = 0;
        uiScrollPanel2.Clear();
        // Each += here is paired with a -= in onHide; without that pairing, reopening the panel
        // would stack duplicate handlers and run each reply more than once.
        juntuan.msg.SReviewApplyInfo.handler += OnSReviewApplyInfo;
        JunTuanEvent.OnSetAutoApply += OnSetAutoApply;
        juntuan.msg.SConfirmApply.handler += OnSConfirmApply;
        juntuan.msg.SDenyApply.handler += OnSDenyApply;
        SetLabelText(txt_num, "0");
        SetAutoApply();

        // Non-managers never send the request, so their count stays at the "0" set above.
        if (Singleton<JunTuanMgr>.Instance.IsManager())
        {
            juntuan.msg.CReviewApplyInfo packet = new juntuan.msg.CReviewApplyInfo();
            OnlineMgr.Ins.Send(packet, typeof(juntuan.msg.SReviewApplyInfo));
        }
       
    }

    protected override void onHide(System.Type childView = null)
    {
        juntuan.msg.SReviewApplyInfo.handler -= OnSReviewApplyInfo;
        JunTuanEvent.OnSetAutoApply -= OnSetAutoApply;
        juntuan.msg.SConfirmApply.handler -= OnSConfirmApply;
        juntuan.msg.SDenyApply.handler -= OnSDenyApply;
    }

    void OnClickClose(GameObject go)
    {
        Hide();
    }

    /// <summary>
    /// Refreshes only the selection highlight of a cell; OnClickCell hands this to UpdateAllCell so
    /// a selection change does not reload text and sprites. Negative indexes are skipped before
    /// list is indexed.
    /// </summary>
    void UpdateCell(GameObject go, int index)
    {
        if (index < 0) return;

        juntuan.msg.JunTuanMember m = list[index];
        GApplyInfo gApplyInfo = go.GetComponent<GApplyInfo>();
        gApplyInfo.m_selected.SetActive(memberId == m.roleId);
        gApplyInfo.m_selectedPic.SetActive(memberId == m.roleId);
    }

    void FillCell(GameObject go, int index)
    {
        if (index < 0) return;

        juntuan.msg.JunTuanMember m = list[index];
        GApplyInfo gApplyInfo = go.GetComponent<GApplyInfo>();
        // The head frame comes from the main hero's quality, and the head picture comes from the
        // model config that the hero config points to through modelId.
        cfg.HeroCfg hCfg = cfg.HeroCfg.Get(m.mainHeroTypeId);
        cfg.HeroModelCfg mCfg = cfg.HeroModelCfg.Get(hCfg.modelId);
        SetUISpriteName(gApplyInfo.m_headFrame, HeroMgr.GetHeadFrameName(hCfg.quality));
        SetUISpriteName(gApplyInfo.m_headPic, mCfg.headAtlas, mCfg.headSprite);
        SetLabelText(gApplyInfo.txt_name, m.name);
        SetLabelText(gApplyInfo.txt_level, "Lv " + m.level);
        SetLabelText(gApplyInfo.txt_zhanli, m.zhanli.ToString());
        SetLabelText(gApplyInfo.txt_login, Utils.GetLoginTime(m.lastLoginTime));
        // The roleId attached here is what OnClickCell reads back to learn which applicant was
        // clicked.
        UIContext.Attach(go, m.roleId);
        UIEventListener.Get(go).onClick = OnClickCell;
        gApplyInfo.m_selected.SetActive(memberId == m.roleId);
        gApplyInfo.m_selectedPic.SetActive(memberId == m.roleId);
    }

    void OnClickCell(GameObject go)
    {
        // Clicking the selected row again clears the selection, and clicking another row moves it;
        // with 42 selected, clicking 42 gives 0 and clicking 57 gives 57.
        long curSelectId = UIContext.Get<long>(go);
        if (curSelectId == memberId)
        {
            memberId = 0;
        }
        else
        {
            memberId = curSelectId;
        }
        uiScrollPanel2.UpdateAllCell(UpdateCell);
    }

    void OnClickAgree(GameObject go)
    {
        // Checks run in order: manager rights, then a selection, then room in the JunTuan, and
        // only the first failure shows a tip; for example, MemberSize 30 with MemberMax 30 is
        // refused.
        if (!Singleton<JunTuanMgr>.Instance.IsManager())
        {
            AlertBox.Show(NOT_MANAGER_TIP);
            return;
        }
        if (memberId <= 0)
        {
            AlertBox.Show(EMPTY_AGREE_MEMBER);
            return;
        }
        if (Singleton<JunTuanMgr>.Instance.MemberSize >= Singleton<JunTuanMgr>.Instance.MemberMax)
        {
            AlertBox.Show(MAX_TUANYUAN_TIP);
            return;
        }

        juntuan.msg.CConfirmApply packet = new juntuan.msg.CConfirmApply();
        packet.memberId = memberId;
        OnlineMgr.Ins.Send(packet, typeof(juntuan.msg.SConfirmApply));
    }

    void OnClickReject(GameObject go)
    {
        if (!Singleton<JunTuanMgr>.Instance.IsManager())
        {
            AlertBox.Show(NOT_MANAGER_TIP);
            return;
        }
        if (memberId <= 0)
        {
            AlertBox.Show(EMPTY_DENY_MEMBER);
            return;
        }

        juntuan.msg.CDenyApply packet = new juntuan.msg.CDenyApply();
        packet.memberId = memberId;
        OnlineMgr.Ins.Send(packet, typeof(juntuan.msg.SDenyApply));
    }

    void OnClickAutoApply(GameObject go)
    {
        // Only managers can flip the setting; the checkbox is redrawn later, when
        // JunTuanEvent.OnSetAutoApply fires, not here.
        if (Singleton<JunTuanMgr>.Instance.IsManager())
        {
            Singleton<JunTuanMgr>.Instance.FlipAutoApply();
        }
    }

    void OnSReviewApplyInfo(juntuan.msg.SReviewApplyInfo msg)
    {
        // The members are copied into a new List, so RemoveApplyInfo can drop entries without
        // changing msg.members.
        list = new List<juntuan.msg.JunTuanMember>(msg.members);
        SetLabelText(txt_num, list.Count.ToString());
        uiScrollPanel2.Reset(list.Count, FillCell);
    }

    void SetAutoApply()
    {
        m_ck.SetActive(Singleton<JunTuanMgr>.Instance.AutoApply);
    }

    void OnSetAutoApply()
    {
        SetAutoApply();
    }

    void OnSDenyApply(juntuan.msg.SDenyApply msg)
    {
        RemoveApplyInfo();
    }

    void OnSConfirmApply(juntuan.msg.SConfirmApply msg)
    {
        RemoveApplyInfo();
    }

    /// <summary>
    /// Removes the entry matching the current selection rather than one named in the reply, clears
    /// the selection, and rebuilds the panel with the new count.
    /// </summary>
    void RemoveApplyInfo()
    {
        if (list != null)
        {
            foreach (juntuan.msg.JunTuanMember m in list)
            {
                if (m.roleId == memberId)
                {
                    list.Remove(m);
                    memberId = 0;
                    // The break is required, because continuing the foreach after List.Remove
                    // would make the enumerator throw InvalidOperationException.
                    break;
                }
            }
            SetLabelText(txt_num, list.Count.ToString());
            uiScrollPanel2.Reset(list.Count, FillCell);
        }
    }

	protected override void Awake()
    {
        base.Awake();
        // Each child is found by its hierarchy path; if an object is renamed or moved, Find
        // returns null and the .gameObject access throws.
        btn_agree = transform.Find("btn_agree").gameObject;
        btn_autoApply = transform.Find("btn_autoApply").gameObject;
        m_ck = transform.Find("btn_autoApply/m_ck").gameObject;
        btn_close = transform.Find("btn_close").gameObject;
        btn_reject = transform.Find("btn_reject").gameObject;
        txt_num = transform.Find("txt_num").gameObject;
        m_mask = transform.Find("m_mask").gameObject;
        m_scroll = transform.Find("m_scroll").gameObject;
        // Ensures the cell object under m_scroll/panel carries the GApplyInfo component that
        // FillCell and UpdateCell fetch with GetComponent.
        m_cell = AddComponentIfNotExist<GApplyInfo>(transform.Find("m_scroll/panel/m_cell").gameObject);
        
        ViewManager.GetInstance().addView(this);
    }
}
