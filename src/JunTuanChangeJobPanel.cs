/*
 * Lets a manager promote or demote a JunTuan member by one step. The list comes from
 * JunTuanMgr.GetJunTuanMemberUnderMe, and FillList reloads it on each show and whenever
 * JunTuanEvent.OnSChangeMemberJob fires. Clicking a cell stores the whole member object in
 * mJunTuanMember, compared by roleId. The upgrade and downgrade buttons check that selection's job
 * and send CChangeMemberJob with levelup set to true or false. FillList does not clear the
 * selection, so after a reload the highlight stays on the row with the same roleId.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 军团职务变更面板
/// </summary>
public class JunTuanChangeJobPanel : View
{
    /// <summary>
    /// Tip ids passed to AlertBox.Show when a check in the upgrade or downgrade handler fails.
    /// </summary>
    const int NOT_MANAGER_TIP = 1206;
    const int EMPTY_UPGRADE_MEMBER_TIP = 1214;
    const int EMPTY_DOWNGRADE_MEMBER_TIP = 1215;
    const int EXCEED_FU_TUANZHANG_NUM_TIP = 1216;
    const int CAN_NOT_DOWNGRADE_TIP = 1217;
    const int CAN_NOT_UPGRADE_TIP = 1218;

    List<juntuan.msg.JunTuanMember> list;
    /// <summary>
    /// Selected member, or null when nothing is selected.
    /// </summary>
    juntuan.msg.JunTuanMember mJunTuanMember;
    UIScrollPanel2 uiScrollPanel2;

    GameObject btn_close;
    GameObject btn_downGrade;
    GameObject btn_upgrade;
    GameObject m_mask;
    GameObject m_scroll;
    GChangeJob m_cell;

    protected override void onInit()
    {
        layer = LAYER_TOP_DIALOG;

        uiScrollPanel2 = m_scroll.GetComponent<UIScrollPanel2>();
        UIEventListener.Get(btn_close).onClick = OnClickClose;
        UIEventListener.Get(btn_downGrade).onClick = OnClickDownGrade;
        UIEventListener.Get(btn_upgrade).onClick = OnClickUpgrade;
    }

    protected override void onDestroy()
    {

    }
    protected override void onShow(object param = null, System.Type childView = null)
    {
        JunTuanEvent.OnSChangeMemberJob += OnSChangeMemberJob;
        // The list is fetched again from JunTuanMgr on every show rather than reusing the previous
        // one.
        FillList();
    }

    protected override void onHide(System.Type childView = null)
    {
        JunTuanEvent.OnSChangeMemberJob -= OnSChangeMemberJob;
    }

    void OnClickClose(GameObject go)
    {
        Hide();
    }

    /// <summary>
    /// Redraws only the selection and job labels. A member whose job matches one of the three
    /// values shows that label alone, and any other job value hides all three.
    /// </summary>
    void UpdateCell(GameObject go, int index)
    {
        if (index < 0) return;

        juntuan.msg.JunTuanMember m = list[index];
        GChangeJob gChangeJob = go.GetComponent<GChangeJob>();
        bool selected = (mJunTuanMember != null) && (mJunTuanMember.roleId == m.roleId);
        gChangeJob.m_selected.SetActive(selected);
        gChangeJob.txt_fuTuanZhang.SetActive(m.job == (int)JunTuanJob.FUTUANZHANG);
        gChangeJob.txt_jingYing.SetActive(m.job == (int)JunTuanJob.JINGYING);
        gChangeJob.txt_tuanYuan.SetActive(m.job == (int)JunTuanJob.TUANYUAN);
    }

    void FillCell(GameObject go, int index)
    {
        if (index < 0) return;

        juntuan.msg.JunTuanMember m = list[index];
        GChangeJob gChangeJob = go.GetComponent<GChangeJob>();
        cfg.HeroCfg hCfg = cfg.HeroCfg.Get(m.mainHeroTypeId);
        cfg.HeroModelCfg mCfg = cfg.HeroModelCfg.Get(hCfg.modelId);
        SetUISpriteName(gChangeJob.m_headFrame, HeroMgr.GetHeadFrameName(hCfg.quality));
        SetUISpriteName(gChangeJob.m_headPic, mCfg.headAtlas, mCfg.headSprite);
        SetLabelText(gChangeJob.txt_name, m.name);
        SetLabelText(gChangeJob.txt_level, "Lv " + m.level);
        SetLabelText(gChangeJob.txt_zhanli, m.zhanli.ToString());
        SetLabelText(gChangeJob.txt_login, Utils.GetLoginTime(m.lastLoginTime));
        gChangeJob.txt_fuTuanZhang.SetActive(m.job == (int)JunTuanJob.FUTUANZHANG);
        gChangeJob.txt_jingYing.SetActive(m.job == (int)JunTuanJob.JINGYING);
        gChangeJob.txt_tuanYuan.SetActive(m.job == (int)JunTuanJob.TUANYUAN);

        // The full member is attached, so OnClickCell gets the job as well as the roleId.
        UIContext.Attach(go, m);
        UIEventListener.Get(go).onClick = OnClickCell;
        bool selected = (mJunTuanMember != null) && (mJunTuanMember.roleId == m.roleId);
        gChangeJob.m_selected.SetActive(selected);
    }

    void OnClickCell(GameObject go)
    {
        juntuan.msg.JunTuanMember curSelect = UIContext.Get<juntuan.msg.JunTuanMember>(go);

        // Toggle by roleId: clicking the selected member clears the selection, and clicking any
        // other member selects it.
        if (mJunTuanMember != null && mJunTuanMember.roleId == curSelect.roleId)
        {
            mJunTuanMember = null;
        }
        else
        {
            mJunTuanMember = curSelect;
        }
        uiScrollPanel2.UpdateAllCell(UpdateCell);
    }

    void FillList()
    {
        // The panel is cleared before Reset so rows from the previous list are not left behind.
        uiScrollPanel2.Clear();
        list = Singleton<JunTuanMgr>.Instance.GetJunTuanMemberUnderMe();
        uiScrollPanel2.Reset(list.Count, FillCell);
    }

    void OnClickDownGrade(GameObject go)
    {
        if (!Singleton<JunTuanMgr>.Instance.IsManager())
        {
            AlertBox.Show(NOT_MANAGER_TIP);
            return;
        }
        if (mJunTuanMember == null)
        {
            AlertBox.Show(EMPTY_DOWNGRADE_MEMBER_TIP);
            return;
        }
        // TUANYUAN is treated as the lowest job, so that member cannot be moved down.
        if (mJunTuanMember.job == (int)(JunTuanJob.TUANYUAN))
        {
            AlertBox.Show(CAN_NOT_DOWNGRADE_TIP);
            return;
        }
        juntuan.msg.CChangeMemberJob packet = new juntuan.msg.CChangeMemberJob();
        packet.levelup = false;
        packet.memberId = mJunTuanMember.roleId;

        OnlineMgr.Ins.Send(packet, typeof(juntuan.msg.SChangeMemberJob));
    }

    void OnClickUpgrade(GameObject go)
    {
        if (!Singleton<JunTuanMgr>.Instance.IsManager())
        {
            AlertBox.Show(NOT_MANAGER_TIP);
            return;
        }
        if (mJunTuanMember == null)
        {
            AlertBox.Show(EMPTY_UPGRADE_MEMBER_TIP);
            return;
        }
        // FUTUANZHANG is the highest job this panel grants. A JINGYING promotion also needs a free
        // FUTUANZHANG slot: with a limit of 2 and two holders, the tip shows the limit and nothing
        // is sent.
        if (mJunTuanMember.job == (int)(JunTuanJob.FUTUANZHANG))
        {
            AlertBox.Show(CAN_NOT_UPGRADE_TIP);
            return;
        }
        if (mJunTuanMember.job == (int)(JunTuanJob.JINGYING))
        {
            List<juntuan.msg.JunTuanMember> fuTuanZhangList = Singleton<JunTuanMgr>.Instance.GetFuTuanZhang(); 
            if (fuTuanZhangList.Count >= cfg.Consts.MAX_FU_TUAN_ZHANG)
            {
                AlertBox.Show(EXCEED_FU_TUANZHANG_NUM_TIP, cfg.Consts.MAX_FU_TUAN_ZHANG);
                return;
            }
        }
        juntuan.msg.CChangeMemberJob packet = new juntuan.msg.CChangeMemberJob();
        packet.levelup = true;
        packet.memberId = mJunTuanMember.roleId;

        OnlineMgr.Ins.Send(packet, typeof(juntuan.msg.SChangeMemberJob));
    }

    /// <summary>
    /// The memberId argument is ignored and the whole list is reloaded.
    /// </summary>
    void OnSChangeMemberJob(long memberId)
    {
        FillList();
    }

	protected override void Awake()
    {
        base.Awake();
        btn_close = transform.Find("btn_close").gameObject;
        btn_downGrade = transform.Find("btn_downGrade").gameObject;
        btn_upgrade = transform.Find("btn_upgrade").gameObject;
        m_mask = transform.Find("m_mask").gameObject;
        m_scroll = transform.Find("m_scroll").gameObject;
        // Ensures the cell object carries the GChangeJob component that FillCell and UpdateCell
        // fetch.
        m_cell = AddComponentIfNotExist<GChangeJob>(transform.Find("m_scroll/panel/m_cell").gameObject);
        
        
        ViewManager.GetInstance().addView(this);
    }
}
