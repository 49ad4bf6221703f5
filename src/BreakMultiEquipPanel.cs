/*
 * Lets the player select any number of pack equipment pieces and break them in one request. The
 * pack list is copied into mEquips and shown in a scroll panel with CELL_NUM cells per row.
 * Clicking a cell toggles its id in breakEquipIds, adjusts the running itemNum total, and
 * refreshes only the checkmarks through UpdateCell. Breaking asks for one confirmation if any
 * selected piece is quality 3 or 4, then hands the whole set to the equipment manager. When
 * OnEquipDecompose fires, the selection is reset, the list is rebuilt from the pack, and a reward
 * panel shows the returned amount.
 */
using equipment.msg;

using System.Collections.Generic;

using UnityEngine;

public class BreakMultiEquipPanel : View {
    int itemNum;
    List<Equip> mEquips;
    /// <summary>
    /// Selected instance ids; cleared on every show and after each decompose, and passed as is to
    /// DecomposeEquipment.
    /// </summary>
    HashSet<int> breakEquipIds = new HashSet<int>();

    GameObject btn_back;
    GameObject btn_break;
    GameObject m_frame;
    GameObject m_pic;
    GameObject txt_name;
    GameObject txt_num;
    GameObject txt_equipNum;
    GameObject m_scroll;

    GBreakEquipRow m_cell;

    /// <summary>
    /// Text id for the alert shown when break is pressed with nothing selected.
    /// </summary>
    private const int BREAK_SET_IS_EMPTY = 849;
    /// <summary>
    /// Pieces per scroll row; used both to count rows and to map a row and column to an mEquips
    /// index.
    /// </summary>
    private const int CELL_NUM = 5;

    private const int BREAK_EQUIP_TIP = 862;

    public BreakMultiEquipPanel() { }

    protected override void onInit() {
        this.layer = LAYER_DIALOG;

        UIEventListener.Get(this.btn_back).onClick = this.OnClickBack;
        UIEventListener.Get(this.btn_break).onClick = this.OnClickBreak;
    }

    protected override void onDestroy() {
    
    }

    void OnClickBack(GameObject go) {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        Hide();
    }

    protected override void onShow(object param = null, System.Type childView = null) {
        // Reset before FillBaseInfo so the counters read 0 selected and 0 items on each open.
        itemNum = 0;
        breakEquipIds.Clear();

        FillBaseInfo();
        FillList();

        // Paired with the removal in onHide so decompose results only reach the panel while it is
        // shown.
        EquipmentEvent.OnEquipDecompose += this.OnEquipDecompose;
    }

    protected override void onHide(System.Type childView = null) {
        EquipmentEvent.OnEquipDecompose -= this.OnEquipDecompose;
    }

    void OnClickBreak(GameObject go) {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        if (this.breakEquipIds.Count == 0) { //没有选中待分解的装备
            AlertBox.Show(BREAK_SET_IS_EMPTY);
        } else {
            // Stops at the first quality 3 or 4 piece and asks once for the whole set; confirming
            // breaks every selected id, not just that piece.
            foreach (int equipId in this.breakEquipIds) {
                Equip equip = Singleton<EquipmentMgr>.Instance.GetEquip(equipId);
                cfg.EquipmentCfg equipCfg = cfg.EquipmentCfg.Get(equip.typeId);
                if (equipCfg.quality == 3 || equipCfg.quality == 4) {
                    MessageBox.Show(Utils.GetString(BREAK_EQUIP_TIP), BreakEquip, null, null);
                    return;
                }
            }
            BreakEquip();
        }
    }

    void BreakEquip() {
        // The selection set itself is passed; OnEquipDecompose clears it afterwards.
        Singleton<EquipmentMgr>.Instance.DecomposeEquipment(this.breakEquipIds);
    }

    void FillBaseInfo() {
        // Shows selected count over pack size, for example "3/20".
        View.SetLabelText(this.txt_equipNum, this.breakEquipIds.Count + "/" + Singleton<EquipmentMgr>.Instance.ListEquipInPack.Count);
        View.SetLabelText(this.txt_num, this.itemNum.ToString());
    }

    void FillList() {
        mEquips = new List<Equip>(Singleton<EquipmentMgr>.Instance.ListEquipInPack);
        UIScrollPanel2 scrollPanel = this.m_scroll.GetComponent<UIScrollPanel2>();
        scrollPanel.Clear();
        // Ceiling division into rows: 12 pieces gives 12 / 5 = 2 with remainder 2, so 3 rows; 10
        // pieces gives exactly 2.
        int num = mEquips.Count / CELL_NUM;
        if (mEquips.Count % CELL_NUM != 0) {
            num++;
        }
        scrollPanel.Reset(num, this.FillCell);
    }

    void FillCell(GameObject cell, int row) {
        if (row < 0) {
            return;
        }

        GBreakEquipRow m_row_cell = cell.GetComponent<GBreakEquipRow>();
        int i = 0;
        for (; i < m_row_cell.m_cells.Length; i++) {
            int index = row * CELL_NUM + i;
            // The last row can be partial; with 12 pieces, row 2 fills indices 10 and 11, and the
            // loop below hides cells 2 to 4.
            if (index == mEquips.Count) {
                break;
            } else {
                m_row_cell.m_cells[i].SetActive(true);
                Equip equip = mEquips[index];

                GBreakEquipCell itemCell = m_row_cell.m_cells[i].GetComponent<GBreakEquipCell>();
                cfg.EquipmentCfg equipCfg = cfg.EquipmentCfg.Get(equip.typeId);
                int level = equip.level;

                // The name gets the quality colour prefix and a " +level" suffix only when level
                // is above 0, for example "name +3" at level 3.
                View.SetLabelText(itemCell.txt_name, EquipmentMgr.GetEquipQualityColorString(equipCfg.quality) + equipCfg.name + (equip.level > 0 ? " +" + equip.level : string.Empty));
                View.SetUISpriteName(itemCell.m_frame, EquipmentMgr.GetEquipFrameAtlasSprite(equipCfg.quality), false);
                View.SetUISpriteName(itemCell.m_pic, equipCfg.atlas, equipCfg.picPath, false);
                // The Equip object rides on the checkbox so OnClickCheckBox knows which piece was
                // clicked.
                UIContext.Attach(itemCell.ckb_select, equip);
                bool show = this.breakEquipIds.Contains(equip.id);
                itemCell.m_ck.SetActive(show);
                if (show) {
                    // Restarts the checkmark's fade animation each time it is shown.
                    UIAlphaAnimation anim = itemCell.m_ck.GetComponent<UIAlphaAnimation>();
                    anim.Reset();
                }
                UIEventListener.Get(itemCell.ckb_select).onClick = this.OnClickCheckBox;
            }
        }

        while (i < m_row_cell.m_cells.Length) {
            m_row_cell.m_cells[i++].SetActive(false);
        }
    }

    /// <summary>
    /// Lighter redraw used after a toggle: it only updates checkmark visibility and hides cells
    /// past the end, leaving names and icons as FillCell set them.
    /// </summary>
    void UpdateCell(GameObject cell, int row) {
        if (row < 0) {
            return;
        }

        GBreakEquipRow m_row_cell = cell.GetComponent<GBreakEquipRow>();
        int i = 0;
        for (; i < m_row_cell.m_cells.Length; i++) {
            int index = row * CELL_NUM + i;
            if (index == mEquips.Count) {
                break;
            } else {
                Equip equip = mEquips[index];

                GBreakEquipCell itemCell = m_row_cell.m_cells[i].GetComponent<GBreakEquipCell>();
                bool show = this.breakEquipIds.Contains(equip.id);
                itemCell.m_ck.SetActive(show);
                if (show) {
                    UIAlphaAnimation anim = itemCell.m_ck.GetComponent<UIAlphaAnimation>();
                    anim.Reset();
                }
            }
        }

        while (i < m_row_cell.m_cells.Length) {
            m_row_cell.m_cells[i++].SetActive(false);
        }
    }

    void OnClickCheckBox(GameObject go) {
        Equip equip = UIContext.Get<Equip>(go);
        cfg.EquipmentCfg equipCfg = cfg.EquipmentCfg.Get(equip.typeId);

        int level = equip.level;
        int type = equipCfg.quality;
        cfg.EquipmentUpgradeCfg upgradeCfg = cfg.EquipmentUpgradeCfg.Get(level);
        // Same yield lookup as the single-break panel; adding on select and subtracting on
        // deselect keeps itemNum equal to the sum for the current selection.
        int itemNum = upgradeCfg.breakItem[type];

        if (!this.breakEquipIds.Contains(equip.id)) {
            this.breakEquipIds.Add((int)equip.id);
            this.itemNum += itemNum;
        } else {
            this.breakEquipIds.Remove((int)equip.id);
            this.itemNum -= itemNum;
        }

        FillBaseInfo();
        UIScrollPanel2 scrollPanel = this.m_scroll.GetComponent<UIScrollPanel2>();
        scrollPanel.UpdateAllCell(UpdateCell);
    }

    /// <summary>
    /// itemAmount is shown as the count of ITEM_JINGTIE_ID in the reward panel.
    /// </summary>
    void OnEquipDecompose(int itemAmount) {
        //刷新列表
        this.itemNum = 0;
        this.breakEquipIds.Clear();
        FillBaseInfo();
        FillList();

        //弹获得物品界面
        GeneralRewardPanel.RewardContext context = new GeneralRewardPanel.RewardContext();
        context.dropDetail = new packages.msg.DropDetail();
        context.dropDetail.dropItems = new Dictionary<int, int>();
        // The reward context lists only this one item type.
        context.dropDetail.dropItems[cfg.Consts.ITEM_JINGTIE_ID] = itemAmount;
        ViewManager.GetInstance().ShowModalView<GeneralRewardPanel>(-1, context);
    }

    protected override void Awake() {
        base.Awake();

        this.btn_back = transform.Find("btn_back").gameObject;
        this.btn_break = transform.Find("btn_break").gameObject;
        this.m_frame = this.transform.Find("material/m_frame").gameObject;
        this.m_pic = this.transform.Find("material/m_pic").gameObject;
        this.txt_name = this.transform.Find("material/txt_name").gameObject;
        this.txt_num = this.transform.Find("material/txt_num").gameObject;
        this.txt_equipNum = this.transform.Find("top/txt_equipNum").gameObject;

        this.m_scroll = transform.Find("m_scroll").gameObject;
        // Makes sure the row template carries the GBreakEquipRow component that FillCell and
        // UpdateCell read.
        this.m_cell = View.AddComponentIfNotExist<GBreakEquipRow>(transform.Find("m_scroll/panel/m_cell").gameObject);

        ViewManager.GetInstance().addView(this);
    }
}
