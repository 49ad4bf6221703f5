/*
 * Collects a name for a new JunTuan and sends CCreateJunTuan once the name, the player's level and
 * the player's Yuanbao pass the checks. onShow displays the level and Yuanbao requirements, in red
 * when the player falls short. The panel closes through the mask or the close button, or when
 * JunTuanEvent.OnCreateJunTuan fires, which also swaps JunTuanMainPanel for JunTuanPanel.
 */
using UnityEngine;

/// <summary>
/// 创建军团界面类
/// </summary>
public class JunTuanCreatePanel : View 
{
    const int NOT_ENOUGH_LEVEL = 1203;
    const int NOT_ENOUGH_YUANBAO = 1202;
    const int EMPTY_NAME = 1201;
    const int EXCEED_JUN_TUAN_NAME_LENGTH_TIP = 1225;


    UIInput uiInput;

    GameObject btn_create;
    GameObject txt_yuanbao;
    GameObject txt_level;
    GameObject m_input;
    GameObject txt_tip;
    GameObject m_mask;
    GameObject btn_close;


    protected override void onInit()
    {
        layer = LAYER_UP_DIALOG;

        UIEventListener.Get(btn_create).onClick = OnClickCreate;
        UIEventListener.Get(m_mask).onClick = OnClickMask;
        UIEventListener.Get(btn_close).onClick = OnClickMask;
        uiInput = m_input.GetComponent<UIInput>();
        // The input is emptied here in onInit, and onShow does not reset it.
        uiInput.value = string.Empty;
    }

    protected override void onDestroy()
    {

    }
    protected override void onShow(object param = null, System.Type childView = null)
    {
        JunTuanEvent.OnCreateJunTuan += OnCreateJunTuan;
        // The [ff0000] prefix is NGUI colour markup that turns the label red; for example, a level
        // 19 player facing a requirement of 20 sees it in red.
        if (Singleton<RoleMgr>.Instance.Level >= cfg.Consts.CREATE_JUN_TUAN_LEVEL)
        {
            SetLabelText(txt_level, "Lv " + cfg.Consts.CREATE_JUN_TUAN_LEVEL);
        }
        else
        {
            SetLabelText(txt_level, "[ff0000]Lv " + cfg.Consts.CREATE_JUN_TUAN_LEVEL);
        }

        if (Singleton<RoleMgr>.Instance.Yuanbao >= cfg.Consts.CREATE_JUN_TUAN_YUANBAO)
        {
            SetLabelText(txt_yuanbao, cfg.Consts.CREATE_JUN_TUAN_YUANBAO.ToString());
        }
        else
        {
            SetLabelText(txt_yuanbao, "[ff0000]" + cfg.Consts.CREATE_JUN_TUAN_YUANBAO);
        }
    }

    protected override void onHide(System.Type childView = null)
    {
        JunTuanEvent.OnCreateJunTuan -= OnCreateJunTuan;
    }

    void OnClickMask(GameObject go)
    {
        Hide();
    }

    void OnClickCreate(GameObject go)
    {
        string uiStr = uiInput.value;
        // The name is trimmed before the checks, so a name of only spaces counts as empty; the
        // length limit counts the UTF-16 chars of the trimmed string, and the trimmed value is
        // what gets sent.
        uiStr = uiStr.Trim();
        if (uiStr.Length == 0)
        {
            AlertBox.Show(EMPTY_NAME);
            return;
        }
        if (uiStr.Length > cfg.Consts.MAX_JUN_TUAN_NAME_LENGTH)
        {
            AlertBox.Show(EXCEED_JUN_TUAN_NAME_LENGTH_TIP);
            return;
        }
        // Level and Yuanbao are checked again here, because onShow only colours the labels and
        // does not disable the button.
        if (Singleton<RoleMgr>.Instance.Level < cfg.Consts.CREATE_JUN_TUAN_LEVEL)
        {
            AlertBox.Show(NOT_ENOUGH_LEVEL);
            return;
        }
        if (Singleton<RoleMgr>.Instance.Yuanbao < cfg.Consts.CREATE_JUN_TUAN_YUANBAO)
        {
            AlertBox.Show(NOT_ENOUGH_YUANBAO);
            return;
        }

        juntuan.msg.CCreateJunTuan packet = new juntuan.msg.CCreateJunTuan();
        packet.name = uiStr;
        OnlineMgr.Ins.Send(packet, typeof(juntuan.msg.SCreateJunTuan));
    }

    void OnCreateJunTuan(string name)
    {
        // Closes itself and JunTuanMainPanel before opening JunTuanPanel as a child view of
        // MainPanel.
        Hide();
        ViewManager.Ins.HideView<JunTuanMainPanel>();
        ViewManager.Ins.ShowChildView<JunTuanPanel>(typeof(MainPanel));
    }
	protected override void Awake()
    {
        base.Awake();
        btn_create = transform.Find("btn_create").gameObject;
        // The requirement labels sit under the condition group and the mask under extra, so these
        // paths must match the prefab hierarchy.
        txt_yuanbao = transform.Find("condition/txt_yuanbao").gameObject;
        txt_level = transform.Find("condition/txt_level").gameObject;
        m_input = transform.Find("m_input").gameObject;
        txt_tip = transform.Find("m_input/txt_tip").gameObject;
        m_mask = transform.Find("extra/m_mask").gameObject;
        btn_close = transform.Find("btn_close").gameObject;
        
        
        ViewManager.GetInstance().addView(this);
    }
}
