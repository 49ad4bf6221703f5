/*
 * Lists legion entries a page at a time, lets the player select one row, and sends apply, cancel
 * and search requests. onShow subscribes to the JunTuanEvent and SSearchJunTuan callbacks and asks
 * JunTuanMgr for page 0, and onHide removes the same handlers. Replies arrive through
 * OnShowJunTuanList, OnSApplyJunTuan, OnSCancelApply and OnSSearchJunTuan. These refill the rows
 * from mList and refresh the arrows and the apply/cancel button. The selected row is held only as
 * its name in checkedName, and rows map back to names through UIContext on each frame object.
 */
using cfg;
using juntuan.msg;
using Net;
using System;
using System.Collections.Generic;
using UnityEngine;

public class JunTuanMainPanel : View
{
    /// <summary>
    /// Message ids passed to AlertBox.Show for the matching failure cases.
    /// </summary>
    const int EMPTY_APPLY_JUNTUAN_TIP = 1219;
    const int EMPTY_CANCEL_APPLY_TIP = 1220;
    const int EMPTY_INPUT_TIP = 1221;
    const int NOT_FOUND_TIP = 1222;
    const int EXCEED_APPLY_LIMIT_TIP = 1223;
    const int NO_MORE_JUNTUAN_FOUND = 1240;

    #region Outspector Variable
    GameObject btn_left;
    GameObject btn_right;
    GameObject btn_back;
    UIInput mInput;
    GameObject btn_search;

    GameObject btn_apply;
    GameObject[] m_juntuans;
    GameObject m_juntuansObj;
    GJunTuanInfo grp_juntuan1;
    GJunTuanInfo grp_juntuan2;
    GJunTuanInfo grp_juntuan4;
    GJunTuanInfo grp_juntuan3;
    GJunTuanInfo grp_juntuan5;
    GJunTuanInfo grp_juntuan6;
    GameObject btn_create;
    GameObject m_input;
    GameObject txt_search;
    GameObject btn_cancel;
    #endregion

    /// <summary>
    /// Entries currently shown, where index i fills m_juntuans[i]. It is replaced on each non-empty
    /// page reply and cut to one entry by a successful search.
    /// </summary>
    List<JunTuanInfo> mList = new List<JunTuanInfo>();

    int pageIndex = 0;
    /// <summary>
    /// Page before the last arrow click, so an empty page reply can roll pageIndex back.
    /// </summary>
    int prePageIndex = 0;
    /// <summary>
    /// Name of the selected row, where empty means nothing is selected; apply, cancel and the
    /// button state all key on this name.
    /// </summary>
    string checkedName = string.Empty;

    public JunTuanMainPanel()
    {
    }

    /// <summary>
    /// Uses the fields resolved in Awake; each row's frame routes to OnClickFrame, which reads the
    /// row's name back from UIContext.
    /// </summary>
    protected override void onInit()
    {
        UIEventListener.Get(btn_left).onClick = OnClickLeft;
        UIEventListener.Get(btn_right).onClick = OnClickRight;

        UIEventListener.Get(btn_back).onClick = OnClickBack;

        UIEventListener.Get(btn_create).onClick = OnClickCreate;

        UIEventListener.Get(btn_cancel).onClick = OnClickCancel;
        UIEventListener.Get(btn_apply).onClick = OnClickApply;

        UIEventListener.Get(btn_search).onClick = OnClickSearch;

        mInput = m_input.GetComponent<UIInput>();

        mInput.value = string.Empty;

        

        for (int i = 0; i < m_juntuans.Length; i++)
        {
            GJunTuanInfo junInfo = m_juntuans[i].GetComponent<GJunTuanInfo>();

            UIEventListener.Get(junInfo.m_frame).onClick = OnClickFrame;

            // Rows start with no selected marker; OnClickFrame sets it later.
            junInfo.m_selected.SetActive(false);
        }
    }

    protected override void onDestroy()
    {

    }

    protected override void onShow(object param = null, Type childView = null)
    {
        // Every handler added here is removed in onHide; without that pairing a hidden panel would
        // keep reacting and a second show would subscribe twice.
        JunTuanEvent.showJunTuanList += OnShowJunTuanList;
        JunTuanEvent.OnSApplyJunTuan += OnSApplyJunTuan;
        JunTuanEvent.OnSCancelApply += OnSCancelApply;
        SSearchJunTuan.handler += OnSSearchJunTuan;
        JunTuanEvent.OnJoinJunTuan += OnJoinJunTuan;

        HideList();

        // Each show restarts at page 0 with no selection.
        pageIndex = 0;
        prePageIndex = pageIndex;
        checkedName = string.Empty;

        SetButton();

        // Arrows stay hidden until the first page reply supplies the total used to count pages.
        btn_right.SetActive(false);
        btn_left.SetActive(false);

        Singleton<JunTuanMgr>.Instance.GetJunTuanList(pageIndex);

        if (FunctionActivateEvent.OnOpenJuntuanMain != null)
        {
            FunctionActivateEvent.OnOpenJuntuanMain();
        }
    }

    protected override void onHide(Type childView = null)
    {
        JunTuanEvent.showJunTuanList -= OnShowJunTuanList;
        JunTuanEvent.OnSApplyJunTuan -= OnSApplyJunTuan;
        JunTuanEvent.OnSCancelApply -= OnSCancelApply;
        SSearchJunTuan.handler -= OnSSearchJunTuan;
        JunTuanEvent.OnJoinJunTuan -= OnJoinJunTuan;
    }

    void OnClickBack(GameObject go)
    {
        Hide();
    }

    void OnClickLeft(GameObject go)
    {
        // Saved before the step so OnShowJunTuanList can undo it if the requested page comes back
        // empty.
        prePageIndex = pageIndex;
        --pageIndex;

        // Hidden on page 0, so this button cannot take the index below zero.
        btn_left.SetActive(pageIndex != 0);

        Singleton<JunTuanMgr>.Instance.GetJunTuanList(pageIndex);
    }

    void OnClickRight(GameObject go)
    {
        prePageIndex = pageIndex;

        ++pageIndex;

        btn_left.SetActive(true);

        Singleton<JunTuanMgr>.Instance.GetJunTuanList(pageIndex);
    }

    void OnJoinJunTuan()
    {
        Hide();
        // Once the player has joined, this list gives way to JunTuanPanel shown as a child of
        // MainPanel.
        ViewManager.Ins.ShowChildView<JunTuanPanel>(typeof(MainPanel));
    }

    void OnShowJunTuanList(List<JunTuanInfo> list, int total)
    {
        if (list.Count > 0)
        {
            mList = new List<JunTuanInfo>(list);

            FillList();
        }
        else
        {
            // On an empty page, step back to the last page that had entries and hide all rows;
            // mList keeps its previous contents.
            pageIndex = prePageIndex;

            HideList();
        }

        // Six entries per page, rounded up by integer division: total 13 gives 1 + 12/6 = 3 pages,
        // total 6 gives 1 + 5/6 = 1, and total 0 gives 1 + (-1)/6 = 1 because C# division
        // truncates toward zero.
        int count = 1 + (total - 1) / 6;

        // Right arrow only while a later page exists; with 3 pages it shows on indexes 0 and 1.
        btn_right.SetActive(pageIndex < count - 1);
        btn_left.SetActive(pageIndex != 0);
    }

    void HideList()
    {
        int i = 0;

        while (i < m_juntuans.Length)
        {
            m_juntuans[i++].SetActive(false);
        }
    }

    void FillList()
    {
        int i = 0;
        // Refilling clears the selection, so the loop turns off every selected marker and shows
        // the unselected marker on each named row.
        checkedName = string.Empty;

        for (; i < m_juntuans.Length; i++)
        {
            // Slots beyond mList.Count are hidden, so a short last page shows only its entries.
            if (i < mList.Count)
            {
                m_juntuans[i].SetActive(true);

                GJunTuanInfo junInfo = m_juntuans[i].GetComponent<GJunTuanInfo>();

                JunTuanInfo jinfo = mList[i];

                SetLabelText(junInfo.txt_name, jinfo.name);
                SetLabelText(junInfo.txt_num, jinfo.currentTuanYuan + "/" + jinfo.maxTuanYuan);
                SetLabelText(junInfo.txt_rank, jinfo.rank.ToString());
                SetLabelText(junInfo.txt_tuanZhangName, jinfo.tuanZhangName);
                SetLabelText(junInfo.txt_zhanli, jinfo.zhanli.ToString());

                // The applied badge comes from JunTuanMgr's record of applications, not from the
                // entry data.
                junInfo.m_applied.SetActive(Singleton<JunTuanMgr>.Instance.IsApplied(jinfo.name));
                junInfo.m_unselected.SetActive(!jinfo.name.Equals(checkedName));
                junInfo.m_selected.SetActive(false);

                // Stores the entry name on the frame; OnClickFrame reads it back to know which row
                // was clicked.
                UIContext.Attach(junInfo.m_frame, jinfo.name);
            }
            else
            {
                m_juntuans[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Refreshes only the applied badges and stops at the first slot past mList.Count, since filled
    /// slots run contiguously from 0.
    /// </summary>
    void UpdateApply()
    {
        for (int i = 0; i < m_juntuans.Length; i++)
        {
            if (i < mList.Count)
            {
                GJunTuanInfo junInfo = m_juntuans[i].GetComponent<GJunTuanInfo>();

                JunTuanInfo jinfo = mList[i];

                junInfo.m_applied.SetActive(Singleton<JunTuanMgr>.Instance.IsApplied(jinfo.name));
            }
            else
            {
                break;
            }
        }
    }

    /// <summary>
    /// Re-evaluates each filled row's unselected marker against checkedName after the selection
    /// changes.
    /// </summary>
    void UpdateCheck()
    {
        for (int i = 0; i < m_juntuans.Length; i++)
        {
            if (i < mList.Count)
            {
                GJunTuanInfo junInfo = m_juntuans[i].GetComponent<GJunTuanInfo>();

                JunTuanInfo jinfo = mList[i];

                junInfo.m_unselected.SetActive(!jinfo.name.Equals(checkedName));
            }
            else
            {
                break;
            }
        }
    }

    void OnClickCreate(GameObject go)
    {
        ViewManager.Ins.ShowModalView<JunTuanCreatePanel>();
    }

    void OnSApplyJunTuan(string name)
    {
        // Replies for any other name are ignored here; that row's badge only changes on the next
        // FillList or on a reply for the selected name.
        if (name.Equals(checkedName))
        {
            UpdateApply();

            SetButton();
        }
    }

    void OnSCancelApply(string name)
    {
        if (name.Equals(checkedName))
        {
            UpdateApply();

            SetButton();
        }
    }

    //搜索军团
    void OnClickSearch(GameObject go)
    {
        string text = mInput.value;

        // An empty query is rejected locally with a tip and nothing is sent.
        if (text.Length == 0)
        {
            AlertBox.Show(EMPTY_INPUT_TIP);
            return;
        }

        CSearchJunTuan msg = new CSearchJunTuan();

        msg.name = text;

        // The expected reply type goes along with the request; the result arrives through
        // SSearchJunTuan.handler, subscribed in onShow.
        OnlineMgr.Ins.Send(msg, typeof(SSearchJunTuan));
    }

    void OnClickApply(GameObject go)
    {
        // Requires a selected row first, then checks JunTuanMgr's application limit; the limit
        // alert also receives Consts.MAX_JUN_TUAN_SEHNQING as its argument.
        if (checkedName.Length == 0)
        {
            AlertBox.Show(EMPTY_APPLY_JUNTUAN_TIP);
            return;
        }

        if (Singleton<JunTuanMgr>.Instance.ExceedApplyLimit())
        {
            AlertBox.Show(EXCEED_APPLY_LIMIT_TIP, Consts.MAX_JUN_TUAN_SEHNQING);
            return;
        }

        // The badge and button change only when OnSApplyJunTuan fires for this name.
        Singleton<JunTuanMgr>.Instance.ApplyJunTuan(checkedName);
    }

    void OnClickCancel(GameObject go)
    {
        if (checkedName.Length == 0)
        {
            AlertBox.Show(EMPTY_CANCEL_APPLY_TIP);
            return;
        }

        // The row and button reflect the cancel only when OnSCancelApply fires for this name.
        Singleton<JunTuanMgr>.Instance.CancelApply(checkedName);
    }

    void OnClickFrame(GameObject go)
    {
        string name = UIContext.Get<string>(go);

        // Clicking the selected row again deselects it, and clicking another row moves the
        // selection.
        if (name.Equals(checkedName))
        {
            checkedName = string.Empty;
        }
        else
        {
            checkedName = name;
        }

        // Only active rows are checked; each shows its selected marker when its stored name equals
        // checkedName.
        for (int i = 0; i < m_juntuans.Length; i++)
        {
            if (m_juntuans[i].activeSelf)
            {
                GJunTuanInfo junInfo = m_juntuans[i].GetComponent<GJunTuanInfo>();

                string n = UIContext.Get<string>(junInfo.m_frame);

                junInfo.m_selected.SetActive(n.Equals(checkedName));
            }
        }

        UpdateCheck();

        SetButton();
    }

    /// <summary>
    /// Shows exactly one of apply or cancel, chosen by whether JunTuanMgr reports an application
    /// for the selected name.
    /// </summary>
    void SetButton()
    {
        bool applied = Singleton<JunTuanMgr>.Instance.IsApplied(checkedName);

        btn_apply.SetActive(!applied);
        btn_cancel.SetActive(applied);
    }

    void OnSSearchJunTuan(SSearchJunTuan msg)
    {
        // A miss only shows a tip; the current rows and selection stay as they were.
        if (!msg.find)
        {
            AlertBox.Show(NOT_FOUND_TIP);
        }
        else
        {
            // A hit replaces the page with the single found entry and clears the selection. Both
            // arrows are hidden, while pageIndex keeps its old value.
            checkedName = string.Empty;

            mList.Clear();
            mList.Add(msg.info);

            FillList();

            SetButton();

            btn_left.SetActive(false);
            btn_right.SetActive(false);
        }
    }

    #region Inspector Generated

    /// <summary>
    /// Resolves children by fixed hierarchy paths; a missing path makes Find return null and the
    /// .gameObject access throw. The six grp_juntuan objects get a GJunTuanInfo added if absent,
    /// and the view registers itself with ViewManager.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        btn_left = transform.Find("btn_left").gameObject;
        btn_right = transform.Find("btn_right").gameObject;
        btn_back = transform.Find("btn_back").gameObject;
        btn_search = transform.Find("btn_search").gameObject;
        btn_apply = transform.Find("btn_apply").gameObject;
        // Row slots come from the UIGameObjectList on m_juntuans, in that list's order.
        m_juntuans = transform.Find("m_juntuans").gameObject.GetComponent<UIGameObjectList>().objects;
        m_juntuansObj = transform.Find("m_juntuans").gameObject;
        grp_juntuan1 = AddComponentIfNotExist<GJunTuanInfo>(transform.Find("m_juntuans/grp_juntuan1").gameObject);
        grp_juntuan2 = AddComponentIfNotExist<GJunTuanInfo>(transform.Find("m_juntuans/grp_juntuan2").gameObject);
        grp_juntuan4 = AddComponentIfNotExist<GJunTuanInfo>(transform.Find("m_juntuans/grp_juntuan4").gameObject);
        grp_juntuan3 = AddComponentIfNotExist<GJunTuanInfo>(transform.Find("m_juntuans/grp_juntuan3").gameObject);
        grp_juntuan5 = AddComponentIfNotExist<GJunTuanInfo>(transform.Find("m_juntuans/grp_juntuan5").gameObject);
        grp_juntuan6 = AddComponentIfNotExist<GJunTuanInfo>(transform.Find("m_juntuans/grp_juntuan6").gameObject);
        btn_create = transform.Find("btn_create").gameObject;
        m_input = transform.Find("m_input").gameObject;
        txt_search = transform.Find("m_input/txt_search").gameObject;
        btn_cancel = transform.Find("btn_cancel").gameObject;

        ViewManager.GetInstance().addView(this);
    }

    #endregion

}
