/*
 * Shows a confirmation dialog for breaking down one piece of equipment, whose id arrives as the
 * show parameter. onShow looks up the piece's config and the upgrade config for its level, and
 * displays how many items breaking it yields. It also subscribes to the SBreakEquipment message,
 * and onHide removes that subscription. The break button asks for confirmation on quality 3 or 4
 * before BreakEquip sends a one-element set to the equipment manager. The panel hides itself when
 * a server reply lists this id.
 */
using equipment.msg;

using System.Collections.Generic;

using UnityEngine;

public class BreakEquipPanel : View {
    int equipId;

    GameObject btn_close;
    GameObject btn_break;
    GameObject txt_itemNum;
    GameObject m_frame;
    GameObject m_pic;
    GameObject txt_name;

    /// <summary>
    /// Text ids passed to Utils.GetString for the confirmation prompts shown for quality 3 and
    /// quality 4 pieces.
    /// </summary>
    private const int BREAK_PURPLE_EQUIP_TIP = 863;
    private const int BREAK_ORANGE_EQUIP_TIP = 864;

    public BreakEquipPanel() { }

    protected override void onInit() {
        this.layer = LAYER_DIALOG;

        UIEventListener.Get(this.btn_close).onClick = this.OnClickClose;
        UIEventListener.Get(this.btn_break).onClick = this.OnClickBreak;
    }

    protected override void onDestroy() {
    
    }

    void OnClickClose(GameObject go) {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        Hide();
    }

    protected override void onShow(object param = null, System.Type childView = null) {
        // The parameter must be a boxed int; a null or any other type makes this unboxing cast
        // throw.
        this.equipId = (int)param;

        // Added on each show and removed in onHide, so handlers only stay single if every show is
        // followed by a hide.
        SBreakEquipment.handler += this.OnSBreakEquipment;
        Equip equip = Singleton<EquipmentMgr>.Instance.GetEquip(this.equipId);
        cfg.EquipmentCfg equipCfg = cfg.EquipmentCfg.Get(equip.typeId);
        int level = equip.level;
        int type = equipCfg.quality;
        cfg.EquipmentUpgradeCfg upgradeCfg = cfg.EquipmentUpgradeCfg.Get(level);
        // The yield is looked up by level first and then by quality: a quality-3 piece at level 5
        // shows EquipmentUpgradeCfg.Get(5).breakItem[3].
        int itemNum = upgradeCfg.breakItem[type];

        View.SetLabelText(this.txt_itemNum, itemNum.ToString());
        View.SetLabelText(this.txt_name, equipCfg.name);
        View.SetUISpriteName(this.m_frame, EquipmentMgr.GetEquipFrameAtlasSprite(equipCfg.quality), false);
        View.SetUISpriteName(this.m_pic, equipCfg.atlas, equipCfg.picPath, false);
    }

    protected override void onHide(System.Type childView = null) {
        SBreakEquipment.handler -= this.OnSBreakEquipment;
    }

    void OnSBreakEquipment(SBreakEquipment msg) {
        // A reply can carry several instance ids, so the dialog closes only when its own piece is
        // among them.
        if (msg.instanceIds.Contains(this.equipId)) {
            Hide();
        }
    }

    void OnClickBreak(GameObject go) {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        Equip equip = Singleton<EquipmentMgr>.Instance.GetEquip(this.equipId);
        cfg.EquipmentCfg equipCfg = cfg.EquipmentCfg.Get(equip.typeId);
        // Quality 3 and 4 go through a MessageBox with BreakEquip as the confirm callback; any
        // other quality is broken at once.
        if (equipCfg.quality == 3) { //紫色装备
            MessageBox.Show(Utils.GetString(BREAK_PURPLE_EQUIP_TIP), BreakEquip, null, null);
            return;
        } else if (equipCfg.quality == 4) {
            MessageBox.Show(Utils.GetString(BREAK_ORANGE_EQUIP_TIP), BreakEquip, null, null);
            return;
        }
        BreakEquip();
    }

    void BreakEquip() {
        Singleton<AudioMgr>.Instance.PlayEquipDecompose();
        EquipmentMgr equipMgr = Singleton<EquipmentMgr>.Instance;
        // DecomposeEquipment takes a set, so the single id is wrapped in one.
        HashSet<int> set = new HashSet<int>();
        set.Add(this.equipId);
        equipMgr.DecomposeEquipment(set);
    }

    protected override void Awake() {
        base.Awake();

        this.btn_close = transform.Find("btn_close").gameObject;
        this.btn_break = transform.Find("btn_break").gameObject;
        this.txt_itemNum = transform.Find("gain/txt_itemNum").gameObject;
        this.m_frame = this.transform.Find("material/m_frame").gameObject;
        this.m_pic = this.transform.Find("material/m_pic").gameObject;
        this.txt_name = this.transform.Find("material/txt_name").gameObject;

        ViewManager.GetInstance().addView(this);
    }
}
