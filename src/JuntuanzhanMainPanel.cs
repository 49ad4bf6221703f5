/*
 * Entry panel for the group battle. Its four buttons open the pairing panel, open the member
 * placement panel, send the sign-up request, or ask for the player's own match info. Each button
 * first checks group membership, Job or the manager's Phase, and shows an alert if the check
 * fails. Whether the sign-up button or the start button is visible follows the Phase, refreshed on
 * show and on each OnPhaseChanged event while the panel is shown.
 */
using UnityEngine;
using System;
using juntuan.msg;

public class JuntuanzhanMainPanel : View
{
    GameObject btn_close;
    GameObject btn_kaishi;
    GameObject btn_duizhen;
    GameObject btn_baoming;
    GameObject btn_gongfang;
    GameObject m_cell;

	public JuntuanzhanMainPanel()
	{	
	}

    protected override void onInit()
    {
        layer = LAYER_DIALOG;

        ///[af_create_block id="39b11144fbe14ffd90d155d8da8c89c9" comment="OnInit"]
UIEventListener.Get(btn_close).onClick = (GameObject go) =>
{
	Hide();
};

UIEventListener.Get(btn_duizhen).onClick = OnClickDuizhen;
UIEventListener.Get(btn_gongfang).onClick = OnClickGongfang;
UIEventListener.Get(btn_baoming).onClick = OnClickBaoming;
UIEventListener.Get(btn_kaishi).onClick = OnClickKaishi;
///[af_create_block]
    }

    protected override void onDestroy()
    {
    }

    protected override void onShow(object param = null, Type childView = null)
    {
        SJuntuanzhanBaoming.handler += OnSJuntuanzhanBaoming;
        JunTuanZhanEvent.OnPhaseChanged += OnPhaseChanged;
        OnPhaseChanged();
    }

    protected override void onHide(Type childView = null)
    {
        SJuntuanzhanBaoming.handler -= OnSJuntuanzhanBaoming;
        JunTuanZhanEvent.OnPhaseChanged -= OnPhaseChanged;
    }

    void OnPhaseChanged()
    {
        // Phase 11 is the only phase that shows the sign-up button; every other phase shows the
        // start button in its place.
        btn_kaishi.SetActive(Singleton<JunTuanZhanMgr>.Instance.Phase != 11);
        btn_baoming.SetActive(!btn_kaishi.activeSelf);
    }

    void OnClickGongfang(GameObject go)
    {
        if (!Singleton<JunTuanMgr>.Instance.IsInJunTuan)
        {
            AlertBox.Show(1318);
            return;
        }

        ShowChildView<JuntuanGongFangPanel>();
    }

    void OnSJuntuanzhanBaoming(SJuntuanzhanBaoming msg)
    {
        // Codes 0 and 2 share alert 1303; codes outside 0 to 3 show nothing.
        switch (msg.resultCode)
        {
            case 0:
            case 2:
                AlertBox.Show(1303);
                break;
            case 1:
                AlertBox.Show(1304);
                break;
            case 3:
                AlertBox.Show(1302);
                break;
        }
    }

    void OnClickDuizhen(GameObject go)
    {
        // Phase 0 or below and phase 10 block the round buttons with the same alerts (1346, 1345);
        // phase 11, the only phase in which sign-up is sent, also blocks the pairing view.
        if (Singleton<JunTuanZhanMgr>.Instance.Phase <= 0)
        {
            AlertBox.Show(1346);
            return;
        }

        if (Singleton<JunTuanZhanMgr>.Instance.Phase == 10)
        {
            AlertBox.Show(1345);
            return;
        }

        if (Singleton<JunTuanZhanMgr>.Instance.Phase == 11)
        {
            AlertBox.Show(1301);
            return;
        }

        ShowChildView<JuntuanFenzuPanel>();
    }

    void OnClickBaoming(GameObject go)
    {
        // The checks run in order, so a player whose Job is not 3 sees 1302 whatever the phase.
        if (Singleton<JunTuanMgr>.Instance.Job != 3)
        {
            AlertBox.Show(1302);
            return;
        }

        if (Singleton<JunTuanZhanMgr>.Instance.Phase <= 0)
        {
            AlertBox.Show(1346);
            return;
        }

        if (Singleton<JunTuanZhanMgr>.Instance.Phase == 10)
        {
            AlertBox.Show(1345);
            return;
        }

        // After the earlier checks, any phase other than 11 gets 1304, the same alert as a code 1
        // sign-up reply.
        if (Singleton<JunTuanZhanMgr>.Instance.Phase != 11)
        {
            AlertBox.Show(1304);
            return;
        }

        CJuntuanzhanBaoming msg = new CJuntuanzhanBaoming();
        msg.juntuan = Singleton<JunTuanMgr>.Instance.JunTuanName;
        OnlineMgr.Ins.Send(msg, typeof(SJuntuanzhanBaoming));
    }

    void OnClickKaishi(GameObject go)
    {
        if (!Singleton<JunTuanMgr>.Instance.IsInJunTuan)
        {
            AlertBox.Show(1318);
            return;
        }

        if (Singleton<JunTuanZhanMgr>.Instance.Phase <= 0)
        {
            AlertBox.Show(1346);
            return;
        }

        if (Singleton<JunTuanZhanMgr>.Instance.Phase == 10)
        {
            AlertBox.Show(1345);
            return;
        }

        CGetSelfJuntuanzhanInfo msg = new CGetSelfJuntuanzhanInfo();
        // Sent with a null reply type; DuizhanParent records this panel as the place the match
        // view was opened from, as the pairing panel does.
        OnlineMgr.Ins.Send(msg, null);
        Singleton<JunTuanZhanMgr>.Instance.DuizhanParent = typeof(JuntuanzhanMainPanel);
    }



    protected override void Awake()
    {
        base.Awake();

        ///[af_create_block id="5d31aa66b2994e058022258000e164aa" comment="初始化变量"]
btn_close = transform.Find("btn_close").gameObject;
btn_kaishi = transform.Find("shouye/btn_kaishi").gameObject;
btn_duizhen = transform.Find("shouye/btn_duizhen").gameObject;
btn_baoming = transform.Find("shouye/btn_baoming").gameObject;
btn_gongfang = transform.Find("shouye/btn_gongfang").gameObject;
m_cell = transform.Find("shouye/shuomingzi/panel/m_cell").gameObject;
///[af_create_block]

        ViewManager.GetInstance().addView(this);
    }
}
