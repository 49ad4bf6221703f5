/*
 * Runs a four-tab JunTuan screen (xinxi, jianshe, chengyuan, fuli) and fills every label from
 * JunTuanMgr.Instance. Awake finds each child object by path, and onInit wires the click handlers
 * and tags tiles with type ids through UIContext. onShow subscribes to JunTuanEvent, fills all
 * tabs and picks the starting tab. Actions such as quitting, editing the notice or reviewing
 * members are sent to JunTuanMgr, and the panel redraws when the matching event comes back. onHide
 * removes the same handlers, and Update refreshes the fuli countdowns about once a second.
 */
using System;
using UnityEngine;
using juntuan.msg;

public class JunTuanPanel : View
{
    /// <summary>
    /// Names the tab being shown; each value pairs with one on/off button pair in setButtons and
    /// one content panel (m_jianshe, m_chengyuan, m_xinxi, m_fuli).
    /// </summary>
    private enum Function
    {
        jianshe,
        chengyuan,
        xinxi,
        fuli
    }

    /// <summary>
    /// String ids handed to AlertBox.Show and Utils.GetString instead of literal text.
    /// </summary>
    private const int TXT_TUANZHANG_CANNOT_QUIT = 1228;
    private const int TXT_QUIT_COMFIRM = 1229;
    private const int TXT_GONGGAO_EXCEED_MAX_LENGTH = 1230;
    private const int TXT_LAST_LOGIN = 216;

    /// <summary>
    /// The tab on show; the tab click handlers compare against it to skip redundant redraws, and
    /// onShow sets it again on every open.
    /// </summary>
    private Function mFunction;

    #region UI variables

    GameObject btn_back;
    GameObject btn_fuli_off;
    GameObject btn_jianshe_on;
    GameObject btn_fuli_on;
    GameObject btn_xinxi_off;
    GameObject btn_chengyuan_off;
    GameObject btn_jianshe_off;
    GameObject btn_xinxi_on;
    GameObject btn_chengyuan_on;

    #region tabWindows
    GameObject m_xinxi;
    GameObject m_gonggao_edit;
    GameObject btn_gonggao_ok;
    GameObject btn_close_gonggao_edit;
    GameObject txt_gonggao_input;
    GameObject m_gonggao_input;
    GameObject btn_shenqing_list;
    GameObject btn_quit;
    GameObject btn_gonggao_edit;
    GameObject m_new_hint;
    GameObject txt_juntuan_name_info;
    GameObject txt_tuanzhang_name;
    GameObject txt_power;
    GameObject txt_zhanli;
    GameObject txt_wuzi_amount_xinxi;
    GameObject txt_rank;
    GameObject txt_member_num_xinxi;
    GameObject txt_notice;

    GameObject m_jianshe;
    GameObject btn_log_jianshe;

    #region jianshe tab window

    GameObject m_diaoxiang;
    GameObject txt_level_diaoxiang;

    GameObject m_fangyu;
    GameObject txt_level_fangyu;

    GameObject m_majiu;
    GameObject txt_level_majiu;

    GameObject m_shuaizhang;
    GameObject txt_level_shuaizhang;

    GameObject m_wuzi;
    GameObject txt_level_wuzi;

    GameObject m_zhanzheng;
    GameObject txt_level_zhanzheng;

    #endregion

    GameObject m_chengyuan;
    GameObject scp_member;
    /// <summary>
    /// Template row; Awake makes sure it carries GJunTuanMemberCell, the component fillMember reads
    /// from each row it is given.
    /// </summary>
    GJunTuanMemberCell m_cell;
    GameObject btn_manager;
    GameObject txt_juntuan_name_chengyuan;
    GameObject txt_member_num_chengyuan;

    GameObject m_fuli;
    GameObject btn_log_fuli;
    GameObject txt_wuzi_amount_fuli;

    GameObject m_nongchang;
    GameObject txt_left_time_nongchang;
    GameObject txt_left_times_nongchang;
    GameObject m_tiejiangpu;
    GameObject txt_left_time_tiejiangpu;
    GameObject txt_left_times_tiejiangpu;
    #endregion

    #endregion

    #region life circle
    protected override void onInit()
    {
        // Only a starting value; onShow overwrites it each time the panel opens.
        mFunction = Function.xinxi;

        UIEventListener.Get(btn_back).onClick = OnClickBack;

        // The on and off button of a tab share one handler, since either may be the visible one;
        // the handler itself ignores clicks on the tab already shown.
        UIEventListener.Get(btn_jianshe_off).onClick = OnClickBtnJianshe;
        UIEventListener.Get(btn_jianshe_on).onClick = OnClickBtnJianshe;

        UIEventListener.Get(btn_chengyuan_off).onClick = OnClickBtnChengyuan;
        UIEventListener.Get(btn_chengyuan_on).onClick = OnClickBtnChengyuan;

        UIEventListener.Get(btn_xinxi_off).onClick = OnClickBtnXinxi;
        UIEventListener.Get(btn_xinxi_on).onClick = OnClickBtnXinxi;

        UIEventListener.Get(btn_fuli_off).onClick = OnClickBtnFuli;
        UIEventListener.Get(btn_fuli_on).onClick = OnClickBtnFuli;

        UIEventListener.Get(btn_quit).onClick = OnClickQuit;
        UIEventListener.Get(btn_gonggao_edit).onClick = OnClickGonggaoEdit;
        UIEventListener.Get(btn_shenqing_list).onClick = OnClickShenqingList;

        // Each building tile carries its EBuildType as int context, which OnClickJianzhu reads
        // back and forwards to JunTuanJianshePanel, so one handler serves all six tiles.
        UIContext.Attach(m_diaoxiang, (int)EBuildType.diaoxiang);
        UIContext.Attach(m_fangyu, (int)EBuildType.fangyu);
        UIContext.Attach(m_zhanzheng, (int)EBuildType.zhanzheng);
        UIContext.Attach(m_wuzi, (int)EBuildType.wuzi);
        UIContext.Attach(m_majiu, (int)EBuildType.majiu);
        UIContext.Attach(m_shuaizhang, (int)EBuildType.shuaizhang);

        UIEventListener.Get(m_diaoxiang).onClick = OnClickJianzhu;
        UIEventListener.Get(m_fangyu).onClick = OnClickJianzhu;
        UIEventListener.Get(m_zhanzheng).onClick = OnClickJianzhu;
        UIEventListener.Get(m_wuzi).onClick = OnClickJianzhu;
        UIEventListener.Get(m_majiu).onClick = OnClickJianzhu;
        UIEventListener.Get(m_shuaizhang).onClick = OnClickJianzhu;
        UIEventListener.Get(btn_gonggao_ok).onClick = OnClickGonggaoOk;

        UIEventListener.Get(m_nongchang).onClick = OnClickFuli;
        UIEventListener.Get(m_tiejiangpu).onClick = OnClickFuli;

        // The two fuli tiles carry their EFuliType the same way, and OnClickFuli passes it on to
        // JunTuanFuliPanel.
        UIContext.Attach(m_nongchang, (int)EFuliType.nongchang);
        UIContext.Attach(m_tiejiangpu, (int)EFuliType.tiejiangpu);
        UIEventListener.Get(btn_close_gonggao_edit).onClick = OnClickCloseGonggaoEdit;
        UIEventListener.Get(btn_log_jianshe).onClick = OnClickJiansheLog;
        UIEventListener.Get(btn_log_fuli).onClick = OnClickFuliLog;

    }

    protected override void onDestroy()
    {

    }

    protected override void onShow(object param = null, Type childView = null)
    {
        // Zeroing the throttle stamp makes the next Update refill the fuli tab at once instead of
        // waiting up to a second.
        mLastTime = 0;

        // Each handler added here is removed one for one in onHide; an addition without its
        // removal would make the handler run twice after the next show and keep this panel
        // referenced while hidden.
        JunTuanEvent.OnReviewMember += OnReviewMember;
        JunTuanEvent.OnQuit += OnQuit;
        JunTuanEvent.OnSetGonggao += OnSetGonggao;
        JunTuanEvent.OnWuziChanged += OnWuziChanged;
        JunTuanEvent.OnGetFuli += OnGetFuli;
        JunTuanEvent.OnUpgradeKeji += OnUpgradeKeji;
        JunTuanEvent.RefreshMemberList += OnRefreshList;
        JunTuanEvent.RefreshApplyHint += OnRefreshApplyHint;
        JunTuanEvent.OnClearFuli += OnClearFuli;
 
        // All tabs are filled up front because the tab handlers return early for the active tab;
        // the member rows are drawn by fillMembers when OnReviewMember or RefreshMemberList fires.
        reviewMembers();
        fillXinxi();
        fillFuli();
        fillJianshe();

        // FriendInfoPanel is opened from a member row, so when it is the child view the chengyuan
        // tab is shown; any other case starts on xinxi.
        if (childView != null && childView.Equals(typeof(FriendInfoPanel)))
        {
            mFunction = Function.chengyuan;
            setButtons(mFunction);
            m_jianshe.SetActive(false);
            m_chengyuan.SetActive(true);
            m_fuli.SetActive(false);
            m_xinxi.SetActive(false);
        }
        else
        {
            mFunction = Function.xinxi;
            setButtons(mFunction);
            m_jianshe.SetActive(false);
            m_chengyuan.SetActive(false);
            m_fuli.SetActive(false);
            m_xinxi.SetActive(true);
        }

        // Checked for null because invoking a delegate with no subscribers throws
        // NullReferenceException.
        if(FunctionActivateEvent.OnOpenJuntuanMain != null)
        {
            FunctionActivateEvent.OnOpenJuntuanMain();
        }
    }

    protected override void onHide(Type childView = null)
    {
        // Must mirror the subscriptions in onShow exactly.
        JunTuanEvent.OnReviewMember -= OnReviewMember;
        JunTuanEvent.OnQuit -= OnQuit;
        JunTuanEvent.OnSetGonggao -= OnSetGonggao;
        JunTuanEvent.OnWuziChanged -= OnWuziChanged;
        JunTuanEvent.OnGetFuli -= OnGetFuli;
        JunTuanEvent.OnUpgradeKeji -= OnUpgradeKeji;
        JunTuanEvent.RefreshMemberList -= OnRefreshList;
        JunTuanEvent.RefreshApplyHint -= OnRefreshApplyHint;
        JunTuanEvent.OnClearFuli -= OnClearFuli;
    }
    #endregion

    private void OnClickBack(GameObject go)
    {
        Hide();
    }

    private void OnClickBtnJianshe(GameObject go)
    {
        AudioMgr.Instance.PlayClickButton();
        // The early return keeps a second click on the active tab from redoing the panel swap and
        // refill.
        if (mFunction == Function.jianshe)
        {
            return;
        }
        mFunction = Function.jianshe;
        setButtons(mFunction);
        m_jianshe.SetActive(true);
        m_chengyuan.SetActive(false);
        m_fuli.SetActive(false);
        m_xinxi.SetActive(false);

        fillJianshe();
    }

    private void OnRefreshList()
    {
        fillMembers();
        fillXinxi();
    }

    private void OnRefreshApplyHint()
    {
        // Updates only the new-application marker, without refilling the rest of xinxi.
        m_new_hint.SetActive(JunTuanMgr.Instance.ShowApplyHint);
    }

    private void OnClickBtnChengyuan(GameObject go)
    {
        AudioMgr.Instance.PlayClickButton();
        if (mFunction == Function.chengyuan)
        {
            return;
        }
        mFunction = Function.chengyuan;
        setButtons(mFunction);
        m_jianshe.SetActive(false);
        m_chengyuan.SetActive(true);
        m_fuli.SetActive(false);
        m_xinxi.SetActive(false);
        // Only asks JunTuanMgr to review members; the rows are rebuilt in fillMembers when the
        // OnReviewMember event arrives.
        reviewMembers();
    }

    private void OnClickBtnXinxi(GameObject go)
    {
        AudioMgr.Instance.PlayClickButton();
        if (mFunction == Function.xinxi)
        {
            return;
        }
        mFunction = Function.xinxi;
        setButtons(mFunction);
        m_jianshe.SetActive(false);
        m_chengyuan.SetActive(false);
        m_fuli.SetActive(false);
        m_xinxi.SetActive(true);
        fillXinxi();
    }

    private void OnClickBtnFuli(GameObject go)
    {
        AudioMgr.Instance.PlayClickButton();
        if (mFunction == Function.fuli)
        {
            return;
        }
        mFunction = Function.fuli;
        setButtons(mFunction);
        m_jianshe.SetActive(false);
        m_chengyuan.SetActive(false);
        m_fuli.SetActive(true);
        m_xinxi.SetActive(false);
        fillFuli();
    }

    private void setButtons(Function function)
    {
        // Every tab is first set to its off look and then the chosen one is flipped on, so exactly
        // one on button is visible for any Function value.
        btn_jianshe_off.SetActive(true);
        btn_jianshe_on.SetActive(false);
        btn_xinxi_off.SetActive(true);
        btn_xinxi_on.SetActive(false);
        btn_chengyuan_off.SetActive(true);
        btn_chengyuan_on.SetActive(false);
        btn_fuli_off.SetActive(true);
        btn_fuli_on.SetActive(false);

        switch (function)
        {
            case Function.jianshe:
                btn_jianshe_off.SetActive(false);
                btn_jianshe_on.SetActive(true);
                break;
            case Function.xinxi:
                btn_xinxi_off.SetActive(false);
                btn_xinxi_on.SetActive(true);
                break;
            case Function.chengyuan:
                btn_chengyuan_off.SetActive(false);
                btn_chengyuan_on.SetActive(true);
                break;
            case Function.fuli:
                btn_fuli_off.SetActive(false);
                btn_fuli_on.SetActive(true);
                break;
        }
    }

    private void reviewMembers()
    {
        JunTuanMgr.Instance.ReviewMembers();
    }

    private void fillMembers()
    {
        // Shown as size over max, e.g. 12 members of 30 gives "12/30".
        View.SetLabelText(txt_member_num_chengyuan, JunTuanMgr.Instance.MemberSize + "/" + JunTuanMgr.Instance.MemberMax);
        View.SetLabelText(txt_juntuan_name_chengyuan, JunTuanMgr.Instance.JunTuanName);

        // Clear then Reset rebuilds the scroll list with one row per member, and fillMember is
        // called with each row and its index.
        var panel = scp_member.GetComponent<UIScrollPanel2>();
        panel.Clear();
        panel.Reset(JunTuanMgr.Instance.GetJunTuanMember.Count, fillMember, null);

        // Roles whose Job value is at or above futuanzhang see the manager button; the click
        // handler is attached only then and cleared otherwise, so a role that drops below loses it
        // on the next refill.
        if (JunTuanMgr.Instance.Job >= (int)Job.futuanzhang)
        {
            btn_manager.SetActive(true);
            UIEventListener.Get(btn_manager).onClick = OnClickManager;
        }
        else
        {
            UIEventListener.Get(btn_manager).onClick = null;
            btn_manager.SetActive(false);
        }
    }

    private void fillMember(GameObject cell, int index)
    {
        // Negative indexes are skipped; any other index must be below the count given to Reset, or
        // the list lookup throws.
        if (index < 0)
            return;

        juntuan.msg.JunTuanMember mem = JunTuanMgr.Instance.GetJunTuanMember[index];
        var mem_cell = cell.GetComponent<GJunTuanMemberCell>();
        View.SetLabelText(mem_cell.txt_role_name, mem.name);
        View.SetLabelText(mem_cell.txt_role_level, "Lv " + mem.level);
        View.SetLabelText(mem_cell.txt_zhanli, mem.zhanli.ToString());
        View.SetLabelText(mem_cell.txt_last_login, Utils.GetString(TXT_LAST_LOGIN, Utils.GetTime(mem.lastLoginTime)));

        // The member's main hero type gives the quality for the head frame and a model id whose
        // config names the head atlas and sprite.
        var heroCfg = cfg.HeroCfg.Get(mem.mainHeroTypeId);
        var heroModelCfg = cfg.HeroModelCfg.Get(heroCfg.modelId);
        View.SetUISpriteName(mem_cell.m_hero_frame, HeroMgr.GetHeadFrameName(heroCfg.quality), false);
        View.SetUISpriteName(mem_cell.m_hero_head, heroModelCfg.headAtlas, heroModelCfg.headSprite, false);

        // All four badges are cleared before the switch turns on at most one; a job value outside
        // the four cases leaves none shown.
        mem_cell.m_tuanyuan.SetActive(false);
        mem_cell.m_tuanzhang.SetActive(false);
        mem_cell.m_jingying.SetActive(false);
        mem_cell.m_futuanzhang.SetActive(false);
        // Exactly one background shows: self when the row's roleId matches the logged-in role,
        // other for everyone else.
        mem_cell.m_bg_other.SetActive(mem.roleId != RoleMgr.Instance.RoleId);
        mem_cell.m_bg_self.SetActive(mem.roleId == RoleMgr.Instance.RoleId);

        // The role id is stored on the head so OnClickHeroHead can tell which member was tapped.
        UIContext.Attach(mem_cell.m_hero_head, mem.roleId);
        UIEventListener.Get(mem_cell.m_hero_head).onClick = OnClickHeroHead;

        switch (mem.job)
        {
            case (int)Job.tuanzhang:
                mem_cell.m_tuanzhang.SetActive(true);
                break;
            case (int)Job.futuanzhang:
                mem_cell.m_futuanzhang.SetActive(true);
                break;
            case (int)Job.jingying:
                mem_cell.m_jingying.SetActive(true);
                break;
            case (int)Job.tuanyuan:
                mem_cell.m_tuanyuan.SetActive(true);
                break;
        }
    }

    private void OnClickHeroHead(GameObject go)
    {
        // Reads back the id attached in fillMember, as a long, and opens FriendInfoPanel as a
        // child view for that role.
        long friend_roleId = UIContext.Get<long>(go);
        ShowChildView<FriendInfoPanel>(-1, friend_roleId, false);
    }

    private void OnReviewMember()
    {
        fillMembers();
    }

    private void OnClickManager(GameObject go)
    {
        AudioMgr.Instance.PlayClickButton();
        // The management panel is modal; any change it makes reaches this panel only through the
        // subscribed events.
        ViewManager.GetInstance().ShowModalView<JunTuanManagementPanel>(-1, null);
    }

    private void fillXinxi()
    {
        // The application list button follows JunTuanMgr.IsManager, and its new-application hint
        // follows ShowApplyHint.
        btn_shenqing_list.SetActive(JunTuanMgr.Instance.IsManager());
        m_new_hint.SetActive(JunTuanMgr.Instance.ShowApplyHint);
        // Any open notice editor is closed on every refill, including refills started by
        // RefreshMemberList.
        m_gonggao_edit.SetActive(false);
        View.SetLabelText(txt_juntuan_name_info, JunTuanMgr.Instance.JunTuanName);
        View.SetLabelText(txt_member_num_xinxi, JunTuanMgr.Instance.MemberSize + "/" + JunTuanMgr.Instance.MemberMax);
        View.SetLabelText(txt_tuanzhang_name, JunTuanMgr.Instance.TuanzhangName);
        View.SetLabelText(txt_power, JunTuanMgr.Instance.Shili.ToString());
        View.SetLabelText(txt_zhanli, JunTuanMgr.Instance.Zhanli.ToString());
        fillWuziInXinxi();
        // Only tuanzhang and futuanzhang get the notice edit button.
        btn_gonggao_edit.SetActive(JunTuanMgr.Instance.Job == (int)Job.tuanzhang || JunTuanMgr.Instance.Job == (int)Job.futuanzhang);
        View.SetLabelText(txt_rank, JunTuanMgr.Instance.Rank.ToString());
        View.SetLabelText(txt_notice, JunTuanMgr.Instance.Gonggao);
    }

    /// <summary>
    /// realtimeSinceStartup, in seconds, of the last fuli refresh; Update throttles against it.
    /// </summary>
    private float mLastTime = 0;
    void Update()
    {
        // With mLastTime at 10.0, frames at 10.2 or 10.9 return early and the first frame at 11.0
        // or later refills; realtimeSinceStartup is unaffected by Time.timeScale, so the countdown
        // keeps running.
        if (Time.realtimeSinceStartup - mLastTime < 1)
        {
            return;
        }

        fillFuli();

        mLastTime = Time.realtimeSinceStartup;
    }

    private void fillFuli()
    {
        fillWuziInFuli();

        FuliInfo info_0 = JunTuanMgr.Instance.GetFuliInfo((int)EFuliType.nongchang);
        FuliInfo info_1 = JunTuanMgr.Instance.GetFuliInfo((int)EFuliType.tiejiangpu);

        View.SetLabelText(txt_left_times_nongchang, info_0.num.ToString());
        View.SetLabelText(txt_left_times_nongchang, info_0.num.ToString());
        View.SetLabelText(txt_left_times_tiejiangpu, info_1.num.ToString());

        // info.time is compared with whole seconds since startup: with time 500 and
        // realtimeSinceStartup 380.7 the cast gives 380 and 120 seconds remain.
        int left_time_0 = info_0.time - (int)Time.realtimeSinceStartup;
        int left_time_1 = info_1.time - (int)Time.realtimeSinceStartup;

        View.SetLabelText(txt_left_time_nongchang, info_0.num.ToString());
        View.SetLabelText(txt_left_time_tiejiangpu, info_1.num.ToString());


        // The countdown label shows only while time remains and uses are left; at zero or below
        // either one it is hidden.
        txt_left_time_nongchang.SetActive(left_time_0 > 0 && info_0.num > 0);
        txt_left_time_tiejiangpu.SetActive(left_time_1 > 0 && info_1.num > 0);

        if (left_time_0 > 0)
        {
            // Seconds are scaled by 1000 before Utils.GetClockTime, e.g. 120 becomes 120000, and
            // the first three characters of the result are dropped before display.
            string time_0 = Utils.GetClockTime(left_time_0 * 1000);
            time_0 = time_0.Substring(3);
            View.SetLabelText(txt_left_time_nongchang, time_0);
        }

        if (left_time_1 > 0)
        {
            string time_1 = Utils.GetClockTime(left_time_1 * 1000);
            time_1 = time_1.Substring(3);
            View.SetLabelText(txt_left_time_tiejiangpu, time_1);
        }
    }

    private void fillJianshe()
    {
        // Each building label shows the level of the matching EKejiType entry; OnUpgradeKeji
        // reruns this after an upgrade.
        View.SetLabelText(txt_level_diaoxiang, "Lv " + JunTuanMgr.Instance.GetKeji((int)EKejiType.diaoxiang).level);
        View.SetLabelText(txt_level_fangyu, "Lv " + JunTuanMgr.Instance.GetKeji((int)EKejiType.fangyu).level);
        View.SetLabelText(txt_level_majiu, "Lv " + JunTuanMgr.Instance.GetKeji((int)EKejiType.majiu).level);
        View.SetLabelText(txt_level_shuaizhang, "Lv " + JunTuanMgr.Instance.GetKeji((int)EKejiType.shuaizhang).level);
        View.SetLabelText(txt_level_wuzi, "Lv " + JunTuanMgr.Instance.GetKeji((int)EKejiType.wuzi).level);
        View.SetLabelText(txt_level_zhanzheng, "Lv " + JunTuanMgr.Instance.GetKeji((int)EKejiType.zhanzheng).level);
    }

    private void OnClickQuit(GameObject go)
    {
        // A tuanzhang gets an alert and no request is sent; anyone else gets a confirmation box
        // whose confirm action sends the quit.
        if(JunTuanMgr.Instance.Job == (int)Job.tuanzhang)
        {
            AlertBox.Show(TXT_TUANZHANG_CANNOT_QUIT);
            return;
        }
        MessageBox.Show(Utils.GetString(TXT_QUIT_COMFIRM), ()=> 
        {
            JunTuanMgr.Instance.Quit();
        }, null);
    }

    /// <summary>
    /// The panel hides only when JunTuanMgr reports the quit through JunTuanEvent.OnQuit, not at
    /// the moment of confirmation.
    /// </summary>
    private void OnQuit()
    {
        Hide();
    }

    private void OnClickGonggaoEdit(GameObject go)
    {
        AudioMgr.Instance.PlayClickButton();
        m_gonggao_edit.SetActive(true);
        // Both the label and the UIInput value are cleared so the editor opens empty.
        View.SetLabelText(txt_gonggao_input, string.Empty);
        m_gonggao_input.GetComponent<UIInput>().value = string.Empty;
    }

    private void OnClickShenqingList(GameObject go)
    {
        AudioMgr.Instance.PlayClickButton();
        ViewManager.GetInstance().ShowModalView<JunTuanApplyInfoPanel>(-1, null);
    }

    private void OnClickJianzhu(GameObject go)
    {
        AudioMgr.Instance.PlayClickButton();
        // The int is the EBuildType attached to the tile in onInit.
        int type = UIContext.Get<int>(go);
        ViewManager.GetInstance().ShowModalView<JunTuanJianshePanel>(-1, type);
    }

    private void OnClickGonggaoOk(GameObject go)
    {
        // The text is trimmed before the length check; with a limit of 50, 51 trimmed characters
        // raise an alert and nothing is sent, while exactly 50 pass because the test is strictly
        // greater.
        string notice = View.GetLabelText(txt_gonggao_input);
        notice = notice.Trim();
        if(notice.Length > cfg.Consts.MAX_GONGGAO_LENGTH)
        {
            AlertBox.Show(TXT_GONGGAO_EXCEED_MAX_LENGTH, cfg.Consts.MAX_GONGGAO_LENGTH);
            return;
        }
        // The editor stays open until OnSetGonggao closes it on the reply event.
        JunTuanMgr.Instance.SetGonggao(notice);
    }

    private void OnSetGonggao()
    {
        // Rereads the notice from JunTuanMgr, so the label shows what the manager holds, not the
        // text typed.
        View.SetLabelText(txt_notice, JunTuanMgr.Instance.Gonggao);
        m_gonggao_edit.SetActive(false);
    }

    private void OnClickFuli(GameObject go)
    {
        AudioMgr.Instance.PlayClickButton();
        int type = UIContext.Get<int>(go);
        ViewManager.GetInstance().ShowModalView<JunTuanFuliPanel>(-1, type);
    }

    /// <summary>
    /// The wuzi argument is not used; both labels reread WuziAmount and WuziMax from JunTuanMgr.
    /// </summary>
    private void OnWuziChanged(int wuzi)
    {
        fillWuziInFuli();
        fillWuziInXinxi();
    }

    private void fillWuziInFuli()
    {
        View.SetLabelText(txt_wuzi_amount_fuli, JunTuanMgr.Instance.WuziAmount + "/" + JunTuanMgr.Instance.WuziMax);
    }

    private void fillWuziInXinxi()
    {
        View.SetLabelText(txt_wuzi_amount_xinxi, JunTuanMgr.Instance.WuziAmount + "/" + JunTuanMgr.Instance.WuziMax);
    }

    /// <summary>
    /// fuliId is not used; the whole fuli tab is redrawn.
    /// </summary>
    private void OnGetFuli(int fuliId)
    {
        fillFuli();
    }

    /// <summary>
    /// The keji type is not used; all six building levels are redrawn.
    /// </summary>
    private void OnUpgradeKeji(int type)
    {
        fillJianshe();
    }

    private void OnClickCloseGonggaoEdit(GameObject go)
    {
        m_gonggao_edit.SetActive(false);
    }

    private void OnClickJiansheLog(GameObject go)
    {
        AudioMgr.Instance.PlayClickButton();
        ViewManager.GetInstance().ShowModalView<JuntuanLogPanel>(-1, JuntuanLogPanel.Function.jianshe);
    }

    private void OnClickFuliLog(GameObject go)
    {
        AudioMgr.Instance.PlayClickButton();
        ViewManager.GetInstance().ShowModalView<JuntuanLogPanel>(-1, JuntuanLogPanel.Function.fuli);
    }

    private void OnClearFuli()
    {
        fillFuli();
    }

    #region 本地辅助方法
    /// <summary>
    /// Finds each child by path under this transform; Transform.Find returns null for a missing
    /// path, so a renamed child makes .gameObject throw here. The handlers wired in onInit use
    /// these fields.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        btn_back = transform.Find("btn_back").gameObject;
        btn_fuli_off = transform.Find("anniu/btn_fuli_off").gameObject;
        btn_jianshe_on = transform.Find("anniu/btn_jianshe_on").gameObject;
        btn_fuli_on = transform.Find("anniu/btn_fuli_on").gameObject;
        btn_xinxi_off = transform.Find("anniu/btn_xinxi_off").gameObject;
        btn_chengyuan_off = transform.Find("anniu/btn_chengyuan_off").gameObject;
        btn_jianshe_off = transform.Find("anniu/btn_jianshe_off").gameObject;
        btn_xinxi_on = transform.Find("anniu/btn_xinxi_on").gameObject;
        btn_chengyuan_on = transform.Find("anniu/btn_chengyuan_on").gameObject;
        m_xinxi = transform.Find("m_xinxi").gameObject;
        m_gonggao_edit = transform.Find("m_xinxi/m_gonggao_edit").gameObject;
        btn_gonggao_ok = transform.Find("m_xinxi/m_gonggao_edit/btn_gonggao_ok").gameObject;
        btn_close_gonggao_edit = transform.Find("m_xinxi/m_gonggao_edit/btn_close_gonggao_edit").gameObject;
        txt_gonggao_input = transform.Find("m_xinxi/m_gonggao_edit/neirong/txt_gonggao_input").gameObject;
        m_gonggao_input = transform.Find("m_xinxi/m_gonggao_edit/neirong/m_gonggao_input").gameObject;
        btn_shenqing_list = transform.Find("m_xinxi/btn_shenqing_list").gameObject;
        btn_quit = transform.Find("m_xinxi/btn_quit").gameObject;
        btn_gonggao_edit = transform.Find("m_xinxi/btn_gonggao_edit").gameObject;
        m_new_hint = transform.Find("m_xinxi/m_new_hint").gameObject;
        txt_juntuan_name_info = transform.Find("m_xinxi/name/txt_juntuan_name_info").gameObject;
        txt_tuanzhang_name = transform.Find("m_xinxi/GameObject/tuanzhang/txt_tuanzhang_name").gameObject;
        txt_power = transform.Find("m_xinxi/GameObject/shili/txt_power").gameObject;
        txt_zhanli = transform.Find("m_xinxi/GameObject/zhanli/txt_zhanli").gameObject;
        txt_wuzi_amount_xinxi = transform.Find("m_xinxi/GameObject/wuzi/txt_wuzi_amount_xinxi").gameObject;
        txt_rank = transform.Find("m_xinxi/GameObject/paiming/txt_rank").gameObject;
        txt_member_num_xinxi = transform.Find("m_xinxi/GameObject/chengyuan/txt_member_num_xinxi").gameObject;
        txt_notice = transform.Find("m_xinxi/Sprite/txt_notice").gameObject;
        m_jianshe = transform.Find("m_jianshe").gameObject;
        btn_log_jianshe = transform.Find("m_jianshe/btn_log_jianshe").gameObject;
        m_diaoxiang = transform.Find("m_jianshe/buildings/m_diaoxiang").gameObject;
        txt_level_diaoxiang = transform.Find("m_jianshe/buildings/m_diaoxiang/txt_level_diaoxiang").gameObject;
        m_fangyu = transform.Find("m_jianshe/buildings/m_fangyu").gameObject;
        txt_level_fangyu = transform.Find("m_jianshe/buildings/m_fangyu/txt_level_fangyu").gameObject;
        m_majiu = transform.Find("m_jianshe/buildings/m_majiu").gameObject;
        txt_level_majiu = transform.Find("m_jianshe/buildings/m_majiu/txt_level_majiu").gameObject;
        m_shuaizhang = transform.Find("m_jianshe/buildings/m_shuaizhang").gameObject;
        txt_level_shuaizhang = transform.Find("m_jianshe/buildings/m_shuaizhang/txt_level_shuaizhang").gameObject;
        m_wuzi = transform.Find("m_jianshe/buildings/m_wuzi").gameObject;
        txt_level_wuzi = transform.Find("m_jianshe/buildings/m_wuzi/txt_level_wuzi").gameObject;
        m_zhanzheng = transform.Find("m_jianshe/buildings/m_zhanzheng").gameObject;
        txt_level_zhanzheng = transform.Find("m_jianshe/buildings/m_zhanzheng/txt_level_zhanzheng").gameObject;
        m_chengyuan = transform.Find("m_chengyuan").gameObject;
        scp_member = transform.Find("m_chengyuan/scp_member").gameObject;
        // AddComponentIfNotExist gives the template row a GJunTuanMemberCell, which fillMember
        // fetches with GetComponent.
        m_cell = View.AddComponentIfNotExist<GJunTuanMemberCell>(transform.Find("m_chengyuan/scp_member/panel/m_cell").gameObject);
        btn_manager = transform.Find("m_chengyuan/title/btn_manager").gameObject;
        txt_juntuan_name_chengyuan = transform.Find("m_chengyuan/title/juntuan_name/txt_juntuan_name_chengyuan").gameObject;
        txt_member_num_chengyuan = transform.Find("m_chengyuan/title/number/txt_member_num_chengyuan").gameObject;
        m_fuli = transform.Find("m_fuli").gameObject;
        btn_log_fuli = transform.Find("m_fuli/btn_log_fuli").gameObject;
        txt_wuzi_amount_fuli = transform.Find("m_fuli/wuzi/txt_wuzi_amount_fuli").gameObject;
        m_nongchang = transform.Find("m_fuli/m_nongchang").gameObject;
        txt_left_time_nongchang = transform.Find("m_fuli/m_nongchang/txt_left_time_nongchang").gameObject;
        txt_left_times_nongchang = transform.Find("m_fuli/m_nongchang/txt_left_times_nongchang").gameObject;
        m_tiejiangpu = transform.Find("m_fuli/m_tiejiangpu").gameObject;
        txt_left_time_tiejiangpu = transform.Find("m_fuli/m_tiejiangpu/txt_left_time_tiejiangpu").gameObject;
        txt_left_times_tiejiangpu = transform.Find("m_fuli/m_tiejiangpu/txt_left_times_tiejiangpu").gameObject;

        // Registers this view with ViewManager once every field has been found.
        ViewManager.GetInstance().addView(this);
    }
    #endregion
}
