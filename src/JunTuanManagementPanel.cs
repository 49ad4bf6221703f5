/*
 * Modal menu that opens the kick, change-job and shift-leader dialogs, each only after a rank
 * check against JunTuanMgr. A failed check shows a tip instead of opening the dialog. Both the
 * mask and the close button hide the panel.
 */
using cfg;
using juntuan.msg;
using Net;
using UnityEngine;

public class JunTuanManagementPanel : View
{
    /// <summary>
    /// Message ids for AlertBox.Show when the player lacks the needed rank.
    /// </summary>
    private const int NOT_MANAGE_TIP = 1206;
    private const int NOT_TUANZHANG_TIP = 1213;

    #region Outspector Variable
    private GameObject btn_shift;

    private GameObject btn_close;

    private GameObject m_mask;

    private GameObject btn_kick;

    private GameObject btn_change;
    #endregion

    public JunTuanManagementPanel()
    {
    }

    protected override void onInit()
    {
        layer = (int)ModalLayer.CLOLR_LAYER;

        UIEventListener.Get(btn_kick).onClick = OnClickKick;
        UIEventListener.Get(btn_change).onClick = OnClickChange;
        UIEventListener.Get(btn_shift).onClick = OnClickShift;

        // Tapping the mask closes the panel just like btn_close.
        UIEventListener.Get(m_mask).onClick = OnClickMask;
        UIEventListener.Get(btn_close).onClick = OnClickClose;
    }

    protected override void onDestroy()
    {

    }


    void OnClickKick(GameObject go)
    {
        // Kick and change-job share this IsManager gate and the same tip.
        if (!Singleton<JunTuanMgr>.Instance.IsManager())
        {
            AlertBox.Show(NOT_MANAGE_TIP);
            return;
        }

        ViewManager.Ins.ShowModalView<JunTuanKickMemberPanel>();
        
    }

    void OnClickChange(GameObject go)
    {
        if (!Singleton<JunTuanMgr>.Instance.IsManager())
        {
            AlertBox.Show(NOT_MANAGE_TIP);
            return;
        }

        ViewManager.Ins.ShowModalView<JunTuanChangeJobPanel>();
    }

    void OnClickClose(GameObject go)
    {
        Hide();
    }

    /// <summary>
    /// Only a player whose Job equals GUILD_POST.P_TUAN_ZHANG gets the shift dialog, a different
    /// check from the IsManager gate used by kick and change.
    /// </summary>
    void OnClickShift(GameObject go)
    {
        // 是否团长  
        if (Singleton<JunTuanMgr>.Instance.Job != (int)GUILD_POST.P_TUAN_ZHANG)
        {
            AlertBox.Show(NOT_TUANZHANG_TIP);
            return;
        }

        ViewManager.Ins.ShowModalView<JunTuanShiftTuanZhangPanel>();
    }

    void OnClickMask(GameObject go)
    {
        Hide();
    }

    #region Inspector Generated

    /// <summary>
    /// Looks up children by fixed paths, with the mask nested under waiweibiankuang, then registers
    /// the view with ViewManager.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        btn_shift = transform.Find("btn_shift").gameObject;
        btn_close = transform.Find("btn_close").gameObject;
        m_mask = transform.Find("waiweibiankuang/m_mask").gameObject;
        btn_kick = transform.Find("btn_kick").gameObject;
        btn_change = transform.Find("btn_change").gameObject;
        ViewManager.GetInstance().addView(this);
    }

    #endregion
}
