/*
 * Shows the VIP rights popup on the alert layer. It holds the current VIP icon, payment progress
 * toward the next level with a hint, and a scrolling list with one cell per VIP level describing
 * its rights. onShow draws everything and subscribes to the server's VIP-level and total-pay
 * messages, which redraw only the header; onHide unsubscribes and stops running coroutines.
 * mHiding keeps repeated mask or button clicks from hiding the panel twice.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using emperor.msg;
using cfg;

public class VipRightPanel : View
{
    private UIScrollPanel uiScrollPanel;
    static readonly int VIP_HINT = 722;

    /// <summary>
    /// Set on the first close click and cleared in onShow, so only one click per showing plays the
    /// sound and calls Hide.
    /// </summary>
    private bool mHiding;

    private GameObject m_mask;

    private GameObject m_main;

    private GameObject btn_close;

    private GameObject scp_rights;

    private GVipRight m_cell;

    private GameObject txt_hint;

    private GameObject m_vipSprite;

    private GameObject pgsb_exp;

    private GameObject txt_money;

    protected override void onInit()
    {
        // Cells vary in height, so fixedCellSize is turned off and each cell's size is set in
        // ShowRights.
        layer = LAYER_ALERT;
        uiScrollPanel = scp_rights.GetComponent<UIScrollPanel>();
        uiScrollPanel.Clear();
        uiScrollPanel.fixedCellSize = false;
        uiScrollPanel.addTestCell = false;
        uiScrollPanel.SetGap(15);

        UIEventListener.Get(m_mask).onClick = OnClose;
        UIEventListener.Get(btn_close).onClick = OnClose;
    }

    protected override void onDestroy()
    {
    }

    private void OnClose(GameObject go)
    {
        if (mHiding)
        {
            return;
        }

        Singleton<AudioMgr>.Instance.PlayClickButton();
        mHiding = true;
        Hide();
    }

    protected override void onShow(object param = null, System.Type childView = null)
    {
        emperor.msg.SEmperorUpdateVipLevel.handler += OnSEmperoUpdateVipLevel;
        emperor.msg.SEmperorUpdateTotalPay.handler += OnSEmperorUpdateTotalPay;    
        SetVipBasicInfo();
        ShowRights();
        mHiding = false;
    }

    protected override void onHide(System.Type childView = null)
    {
        emperor.msg.SEmperorUpdateVipLevel.handler -= OnSEmperoUpdateVipLevel;
        emperor.msg.SEmperorUpdateTotalPay.handler -= OnSEmperorUpdateTotalPay;
        StopAllCoroutines();
    }

    private IEnumerator hideAnim()
    {
        m_main.transform.localScale = Vector3.one;
        yield return StartCoroutine(Utils.HidePopupWindow(m_main));
        Hide();
    }

    private void OnSEmperoUpdateVipLevel(SEmperorUpdateVipLevel msg)
    {
        SetVipBasicInfo();
    }

    private void OnSEmperorUpdateTotalPay(SEmperorUpdateTotalPay msg)
    {
        SetVipBasicInfo();
    }

    private void ShowRights()
    {
        uiScrollPanel.Clear();
        // The loop index serves as both the VipCfg id and the displayed level, so configs are read
        // at ids 0 through Count-1.
        for (int i = 0; i <= VipCfg.GetAll().Count - 1; i++)
        {
            VipCfg vip_rank = VipCfg.Get(i);
            GameObject go = uiScrollPanel.MakeCell();
            uiScrollPanel.AddCell(go);
            GVipRight vipRight = go.GetComponent<GVipRight>();
            View.SetLabelText(vipRight.txt_lv, i.ToString());
            View.SetLabelText(vipRight.txt_desc, vip_rank.desc);
            UITextFrame uiTextFrame = vipRight.m_textFrame.GetComponent<UITextFrame>();
            // UpdateSize must run before Size is read, so the cell height reflects the new
            // description. The height is the title background's absolute drawingDimensions[1] plus
            // the text frame height; the width is left at 0.
            uiTextFrame.UpdateSize();
            Vector2 size = new Vector2(0, 0);
            float height = Mathf.Abs(vipRight.m_titleBackground.GetComponent<UIWidget>().drawingDimensions[1]);
            size.y = height + vipRight.m_textFrame.GetComponent<UITextFrame>().Size.y;
            uiScrollPanel.SetCellSize(go, size);

            // Adds a collider to each cell and moves its center to z -3, keeping its x and y.
            NGUITools.AddWidgetCollider(go);
            BoxCollider collider = go.GetComponent<BoxCollider>();
            collider.center = new Vector3(collider.center.x, collider.center.y, -3);
        }

        // ReRange lays the cells out with their new sizes before MoveTo scrolls to the index that
        // matches the player's VIP level.
        uiScrollPanel.ReRange();
        uiScrollPanel.MoveTo(RoleMgr.Instance.VipLevel);
    }

    private void SetVipBasicInfo()
    {
        int cur_vip = RoleMgr.Instance.VipLevel;    //vip等级
        int totalPay = RoleMgr.Instance.GetVipChargeProgress();  //充值进度
        int next_vip = cur_vip + 1;
        VipCfg nextVipLevel = VipCfg.Get(next_vip);   //下一级vip信息
        m_vipSprite.SetActive(true);
        VipCfg vip_cfg = VipCfg.Get(cur_vip);
        View.SetUISpriteName(m_vipSprite, vip_cfg.iconAtlas, vip_cfg.iconSprite, false);

        // Example: with 300 paid toward a next level that needs 500, the bar is set from 300 and
        // 500, the label shows 300/500, and the hint receives 200 and the next level's id.
        if (nextVipLevel != null)
        {
            View.SetProgressBar(pgsb_exp, totalPay, nextVipLevel.money);  //设置充值进度
            View.SetLabelText(txt_money, string.Empty + totalPay + "/" + nextVipLevel.money);
            View.SetLabelText(txt_hint, Utils.GetString(VIP_HINT, (nextVipLevel.money - totalPay), nextVipLevel.id));  //再充值xx元宝到vip x
        }
        else
        {
            View.SetProgressBar(pgsb_exp, 1);   //已经是最高级的vip时，设置进度条满额
            // At the top level there is no next config, so the current level's money is shown as
            // the target and the bar is set full.
            nextVipLevel = VipCfg.Get(cur_vip);
            View.SetLabelText(txt_money, string.Empty + totalPay + "/" + nextVipLevel.money);
            View.SetLabelText(txt_hint, string.Empty);      //最高级的vip时，清空提示文本
        }
    }

    protected override void Awake()
    {
        base.Awake();

        m_mask = transform.Find("m_mask").gameObject;
        m_main = transform.Find("m_main").gameObject;
        btn_close = transform.Find("m_main/btn_close").gameObject;
        scp_rights = transform.Find("m_main/scp_rights").gameObject;
        m_cell = View.AddComponentIfNotExist<GVipRight>(transform.Find("m_main/scp_rights/panel/m_cell").gameObject);
        txt_hint = transform.Find("m_main/VIP_lv/txt_hint").gameObject;
        m_vipSprite = transform.Find("m_main/VIP_lv/m_vipSprite").gameObject;
        pgsb_exp = transform.Find("m_main/VIP_lv/pgsb_exp").gameObject;
        txt_money = transform.Find("m_main/VIP_lv/txt_money").gameObject;

        ViewManager.GetInstance().addView(this);
    }
}
