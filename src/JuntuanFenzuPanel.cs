/*
 * Shows the pairings of one battle round as a scrolling list, with one tab button per round.
 * Opening the panel or clicking a tab goes through SwitchTab, which stores the round in mCurPhase
 * and asks the server for that round's pairings. The SGetJuntuanzhanFenzu reply is sorted, kept in
 * mFenzu only if it is for that round, and drawn by FillContent, whose scroll panel calls FillCell
 * once per visible row. The reply handler is attached in onShow and removed in onHide, so replies
 * that arrive while the panel is hidden are not handled.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using juntuan.msg;

public class JuntuanFenzuPanel : View
{
    /// <summary>
    /// Round whose pairings are requested and shown; only SwitchTab sets it, and each reply's phase
    /// is compared against it.
    /// </summary>
    int mCurPhase;
    UIScrollPanel2 mScrollPanel;
    SGetJuntuanzhanFenzu mFenzu;

    GameObject btn_close;
    GameObject[] m_offBtns;
    GameObject m_offBtnsObj;
    GameObject[] m_onBtns;
    GameObject m_onBtnsObj;
    GameObject txt_tip;
    GameObject scp_fenzus;
    GJuntuanFenzuCell m_cell;
    GameObject m_notBegin;

	public JuntuanFenzuPanel()
	{
	}

    protected override void onInit()
    {
        layer = LAYER_DIALOG;

        ///[af_create_block id="b1d8e3a205f64c8fa1ff7bc289b0b74a" comment="OnInit"]
UIEventListener.Get(btn_close).onClick = (GameObject go) =>
{
	Hide();
};

// Each tab carries its round number as i + 12, so the first button stands for round 12 and the
// third for round 14; OnClickTab reads the number back.
for (int i = 0; i < m_offBtns.Length; ++i)
{
    GameObject go = m_offBtns[i];
    UIContext.Attach(go, i + 12);
    UIEventListener.Get(go).onClick = OnClickTab;
}

// The highlighted buttons carry the same numbers so SwitchTab can match them, but they get no
// click handler.
for (int i = 0; i < m_onBtns.Length; ++i)
{
    GameObject go = m_onBtns[i];
    UIContext.Attach(go, i + 12);
}

mScrollPanel = scp_fenzus.GetComponent<UIScrollPanel2>();
///[af_create_block]
    }

    protected override void onDestroy()
    {
    }

    protected override void onShow(object param = null, Type childView = null)
    {
        SwitchTab(Singleton<JunTuanZhanMgr>.Instance.Phase);

        SGetJuntuanzhanFenzu.handler += OnSGetJuntuanzhanFenzu;
    }

    protected override void onHide(Type childView = null)
    {
        SGetJuntuanzhanFenzu.handler -= OnSGetJuntuanzhanFenzu;
    }

    void OnSGetJuntuanzhanFenzu(SGetJuntuanzhanFenzu msg)
    {
        // Pairs with both names filled (rank 0) move ahead of byes with an empty side (rank 1);
        // List.Sort is not stable, so order within a rank is not kept.
        msg.fenzus.Sort(delegate(JuntuanzhanFenzu x, JuntuanzhanFenzu y) {
            int xRank = (x.juntuan1.Length > 0 && x.juntuan2.Length > 0) ? 0 : 1;
            int yRank = (y.juntuan1.Length > 0 && y.juntuan2.Length > 0) ? 0 : 1;
            return xRank - yRank;
        });

        // A reply for a tab the user has already left is neither stored nor drawn, so a slow
        // answer cannot overwrite the round now on screen.
        if (msg.phase != mCurPhase)
        {
            return;
        }

        mFenzu = msg;
        FillContent();
    }

    void FillCell(GameObject go, int index) 
    {
        List<JuntuanzhanFenzu> list = mFenzu.fenzus;
        GJuntuanFenzuCell gCell = go.GetComponent<GJuntuanFenzuCell>();
        JuntuanzhanFenzu fenzu = list[index];

        SetLabelText(gCell.txt_name1, fenzu.juntuan1);
        SetLabelText(gCell.txt_zhanli1, fenzu.juntuanZhanli1.ToString());

        string juntuan = Singleton<JunTuanMgr>.Instance.JunTuanName;
        // The own-group highlight needs a non-empty name, so an empty own name never matches the
        // empty side of a bye.
        gCell.m_bg_self.SetActive(juntuan != string.Empty && (juntuan == fenzu.juntuan1 || juntuan == fenzu.juntuan2));
        gCell.m_bg_other.SetActive(!gCell.m_bg_self.activeSelf);

        // Win and lose marks appear only when exactly one of is1win and is2win is set; if both are
        // set or both are clear, neither mark shows.
        gCell.m_win1.SetActive(fenzu.is1win && fenzu.is1win != fenzu.is2win);
        gCell.m_lose1.SetActive(fenzu.is2win && fenzu.is1win != fenzu.is2win);

        // An empty second name is a bye: side one is marked as the winner whatever the flags say,
        // and there is no match to watch.
        if (fenzu.juntuan2.Length == 0)
        {
            gCell.m_win1.SetActive(true);
            gCell.btn_guanzhan.SetActive(false);
            gCell.m_juntuan2.SetActive(false);
            gCell.m_lunkong.SetActive(true);
        }
        else
        {
            // The watch button shows only on tabs whose round is at or after the manager's current
            // Phase.
            gCell.btn_guanzhan.SetActive(mCurPhase >= Singleton<JunTuanZhanMgr>.Instance.Phase);
            gCell.m_juntuan2.SetActive(true);
            gCell.m_lunkong.SetActive(false);
            SetLabelText(gCell.txt_name2, fenzu.juntuan2);
            SetLabelText(gCell.txt_zhanli2, fenzu.juntuanZhanli2.ToString());

            gCell.m_win2.SetActive(fenzu.is2win && fenzu.is1win != fenzu.is2win);
            gCell.m_lose2.SetActive(fenzu.is1win && fenzu.is1win != fenzu.is2win);
        }

        // Rows are reused, so the handler is reassigned on every fill; the closure captures this
        // row's fenzu, so the request names the pairing now shown. DuizhanParent records this
        // panel as the place the match view was opened from, as the main panel does for its own
        // button.
        UIEventListener.Get(gCell.btn_guanzhan).onClick = (GameObject btn) => 
        {
            CGetJuntuanzhanInfo msg = new CGetJuntuanzhanInfo();
            msg.fenzuId = fenzu.fenzuId;
            OnlineMgr.Ins.Send(msg, typeof(SGetJuntuanzhanInfo));
            Singleton<JunTuanZhanMgr>.Instance.DuizhanParent = typeof(JuntuanFenzuPanel);
        };
    }

    void SwitchTab(int phase)
    {
        // Rounds before PhaseBegin have no tab, so the request is clamped up; for example, with
        // PhaseBegin 13, a Phase of 12 opens round 13.
        if (phase < Singleton<JunTuanZhanMgr>.Instance.PhaseBegin)
        {
            phase = Singleton<JunTuanZhanMgr>.Instance.PhaseBegin;
        }

        foreach (GameObject off in m_offBtns) 
        {
            int curPhase = UIContext.Get<int>(off);
            off.SetActive(curPhase != phase && curPhase >= Singleton<JunTuanZhanMgr>.Instance.PhaseBegin);
        }

        foreach (GameObject on in m_onBtns) 
        {
            int curPhase = UIContext.Get<int>(on);
            on.SetActive(curPhase == phase && curPhase >= Singleton<JunTuanZhanMgr>.Instance.PhaseBegin);
        }

        mCurPhase = phase;
        CGetJuntuanzhanFenzu msg = new CGetJuntuanzhanFenzu();
        msg.phase = mCurPhase;
        OnlineMgr.Ins.Send(msg, typeof(SGetJuntuanzhanFenzu));
    }

    void FillContent()
    {
        List<JuntuanzhanFenzu> list = mFenzu.fenzus;

        // An empty pairing list hides the scroll view and shows m_notBegin in its place.
        if (list.Count == 0)
        {
            scp_fenzus.gameObject.SetActive(false);
            m_notBegin.SetActive(true);
        }
        else
        {
            scp_fenzus.gameObject.SetActive(true);
            m_notBegin.SetActive(false);
        }

        mScrollPanel.Reset(list.Count, FillCell);

        // The tip text id follows the round: round 12 uses 1312 and round 14 uses 1314.
        SetLabelText(txt_tip, Utils.GetString(1312 + mCurPhase - 12));
    }

    void OnClickTab(GameObject go)
    {
        int phase = UIContext.Get<int>(go);
        SwitchTab(phase);
    }



    protected override void Awake()
    {
        base.Awake();

        ///[af_create_block id="8b5761cb350c4a67930f3afb09fdafc6" comment="初始化变量"]
btn_close = transform.Find("btn_close").gameObject;
m_offBtns = transform.Find("duizhen/m_offBtns").gameObject.GetComponent<UIGameObjectList>().objects;
m_offBtnsObj = transform.Find("duizhen/m_offBtns").gameObject;
m_onBtns = transform.Find("duizhen/m_onBtns").gameObject.GetComponent<UIGameObjectList>().objects;
m_onBtnsObj = transform.Find("duizhen/m_onBtns").gameObject;
txt_tip = transform.Find("duizhen/shijian/txt_tip").gameObject;
scp_fenzus = transform.Find("duizhen/fenzu/scp_fenzus").gameObject;
m_cell = AddComponentIfNotExist<GJuntuanFenzuCell>(transform.Find("duizhen/fenzu/scp_fenzus/panel/m_cell").gameObject);
m_notBegin = transform.Find("m_notBegin").gameObject;
///[af_create_block]

        ViewManager.GetInstance().addView(this);
    }
}
