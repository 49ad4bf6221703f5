/*
 * Lets the player choose equipment of one type for a hero, with a scrollable list and a detail
 * pane for the selected entry. onShow needs a ShowArg. FillList puts the hero's current piece
 * first, then the other pieces the manager returns for that type, then sorted placeholder Equip
 * objects for every type id not owned, and selects the first entry. Clicking a cell stores its
 * index, refills the detail pane, and redraws only the selection marks. The equip button asks the
 * manager to put the selected piece on the hero, and the panel hides when OnHeroEquipChanged
 * reports that hero. Placeholders offer a drop-source button that opens DropFromPanel.
 */
using System.Collections.Generic;

using UnityEngine;
using battlelogic;

public class ChooseEquipPanel : View {
    /// <summary>
    /// equipType picks which pieces are listed, heroId is the hero being equipped, and equip is the
    /// piece that hero wears now, or null.
    /// </summary>
    public class ShowArg {
        public int equipType;
        public long heroId;
        public Equip equip;
    }
    ShowArg arg;
    /// <summary>
    /// mEquip is the selected entry and mIndex its position in mEquips; FillCell and UpdateCell use
    /// mIndex to place the selection mark.
    /// </summary>
    Equip mEquip;
    UIScrollPanel2 uiScrollPanel2;
    List<Equip> mEquips;
    int mIndex;

    GameObject btn_back;
    GameObject btn_equip;
    GameObject btn_drop;
    GameObject m_scroll;
    GEquipRow m_cell;
    GameObject m_frame;
    GameObject m_qualityPic;
    GameObject txt_name;
    GameObject m_pic;
    GameObject txt_desc;
    GameObject txt_property1;
    GameObject txt_property2;
    GameObject txt_propName1;
    GameObject txt_propName2;

    /// <summary>
    /// Text ids for the three stat labels used in FillProperty.
    /// </summary>
    const int TXT_BINGLI_LABEL = 97;
    const int TXT_WULI_LABEL = 98;
    const int TXT_ZHILI_LABEL = 99;
    /// <summary>
    /// Entries per list row; also used to turn a row and column into an mEquips index.
    /// </summary>
    const int CELL_NUM = 4;

    const int TXT_UNEQUIPED = 547;

    public ChooseEquipPanel() { }

    protected override void onInit() {
        this.layer = LAYER_DIALOG;

        UIEventListener.Get(this.btn_back).onClick = this.OnClickBack;
        UIEventListener.Get(this.btn_equip).onClick = this.OnClickEquip;
        UIEventListener.Get(this.btn_drop).onClick = this.OnClickDrop;
    }

    protected override void onDestroy() {
    
    }

    void OnClickBack(GameObject go) {
        Hide();
    }

    void OnClickEquip(GameObject go) {
        // Only reachable for an owned piece, because FillProperty shows this button only when the
        // selected id is above 0.
        Singleton<EquipmentMgr>.Instance.PutOnEquipment(this.arg.heroId, this.mEquip.id);
    }

    protected override void onShow(object param = null, System.Type childView = null) {
        if (param != null) {
            this.arg = (ChooseEquipPanel.ShowArg)param;
            // The scroll component must be set before FillList, which calls Reset on it.
            this.uiScrollPanel2 = this.m_scroll.GetComponent<UIScrollPanel2>();
            FillList();
            FillProperty();
        } else {
            Hide();
        }

        EquipmentEvent.OnHeroEquipChanged += this.OnHeroEquipChanged;
    }

    protected override void onHide(System.Type childView = null) {
        EquipmentEvent.OnHeroEquipChanged -= this.OnHeroEquipChanged;
    }

    void OnHeroEquipChanged(long heroId) {
        // Changes reported for other heroes are ignored; a change for this hero closes the
        // chooser.
        if (heroId == this.arg.heroId) {
            Hide();
        }
    }

    void FillProperty() {
        cfg.EquipmentCfg equipCfg = cfg.EquipmentCfg.Get(this.mEquip.typeId);
        int level = this.mEquip.level;

        int wuli = EquipmentMgr.GetWuli(equipCfg.id, level);
        int zhili = EquipmentMgr.GetZhili(equipCfg.id, level);
        int bingli = EquipmentMgr.GetBingli(equipCfg.id, level);

        View.SetLabelText(this.txt_name, EquipmentMgr.GetEquipQualityColorString(equipCfg.quality) + equipCfg.name + (this.mEquip.level > 0 ? " +" + this.mEquip.level : string.Empty));
        View.SetLabelText(this.txt_desc, equipCfg.extraAttributeDesc);
        View.SetUISpriteName(this.m_frame, EquipmentMgr.GetEquipFrameAtlasSprite(equipCfg.quality), false);
        View.SetUISpriteName(this.m_pic, equipCfg.atlas, equipCfg.picPath, false);
        View.SetUISpriteName(this.m_qualityPic, EquipmentMgr.GetEquipLabelAtlasSprite(equipCfg.quality), false);

        // Two label slots, filled in the order bingli, wuli, zhili while skipping zero stats. With
        // bingli 0, wuli 12 and zhili 5, slot 1 gets wuli " +12" and slot 2 gets zhili " +5";
        // unused slots stay null.
        string[] propName = new string[2];
        string[] propValue = new string[2];

        int i = 0;
        if (bingli > 0) {
            propName[i] = Utils.GetString(TXT_BINGLI_LABEL);
            propValue[i] = " +" + bingli;
            i++;
        }

        if (wuli > 0) {
            propName[i] = Utils.GetString(TXT_WULI_LABEL);
            propValue[i] = " +" + wuli;
            i++;
        }

        if (zhili > 0) {
            propName[i] = Utils.GetString(TXT_ZHILI_LABEL);
            propValue[i] = " +" + zhili;
            i++;
        }

        View.SetLabelText(this.txt_property1, propValue[0]);
        View.SetLabelText(this.txt_property2, propValue[1]);

        View.SetLabelText(this.txt_propName1, propName[0]);
        View.SetLabelText(this.txt_propName2, propName[1]);

        // A placeholder shows only the drop button. An owned piece shows only the equip button,
        // and only when it is not already the hero's current piece.
        bool showBtnEquip = false;
        bool showBtnDrop = true;
        if (this.mEquip.id > 0) {
            if (this.arg.equip == null || (this.arg.equip != null && this.arg.equip.id != this.mEquip.id)) {
                showBtnEquip = true;
            }
            
            showBtnDrop = false;
        }

        this.btn_equip.SetActive(showBtnEquip);
        this.btn_drop.SetActive(showBtnDrop);
    }

    void FillList() {
        // Starts with every type id of this equipment type; the ids of owned pieces are removed
        // below, leaving the unowned types that become placeholders.
        HashSet<int> equipIdSet = Singleton<EquipmentMgr>.Instance.GetEquipIdsByType(this.arg.equipType);
        List<Equip> onPackages = new List<Equip>();
        // Stays 0 when the hero wears nothing, so no owned piece is skipped in the loop below.
        int equipedId = 0;
        if (this.arg.equip != null) {
            onPackages.Add(this.arg.equip);
            equipedId = (int)this.arg.equip.id;
        }

        foreach (Equip equip in Singleton<EquipmentMgr>.Instance.GetEquipByType(this.arg.equipType)) {
            cfg.EquipmentCfg equipCfg = cfg.EquipmentCfg.Get(equip.typeId);
            equipIdSet.Remove(equipCfg.id); //背包中的装备类型
            // The worn piece was already added first, so it is skipped here to avoid listing it
            // twice.
            if (equip.id != equipedId) {
                onPackages.Add(equip);
            }
        }

        List<Equip> without0 = new List<Equip>();
        foreach (int typeId in equipIdSet) {
            cfg.EquipmentCfg equipCfg = cfg.EquipmentCfg.Get(typeId);
            // A placeholder with only typeId set; FillCell and FillProperty treat an id not above
            // 0 as not owned.
            Equip equip = new Equip();
            equip.typeId = equipCfg.id;
            without0.Add(equip);
        }

        // Only the placeholders are sorted; the worn piece and the owned pieces keep their order
        // ahead of them.
        without0.Sort(new EquipCompare(EquipCompare.SortMethod.OnlyEquip));

        foreach (Equip equip in without0) {
            onPackages.Add(equip);
        }

        // The first entry, the worn piece when there is one, starts selected; an empty list makes
        // this indexer throw.
        this.mEquip = onPackages[0];

        // Ceiling division into rows: 9 entries gives 2 with remainder 1, so 3 rows.
        int num = onPackages.Count / CELL_NUM;
        if (onPackages.Count % CELL_NUM != 0) {
            num++;
        }

        this.mIndex = 0;
        this.uiScrollPanel2.Reset(num, this.FillCell);
        this.mEquips = new List<Equip>(onPackages);
    }

    void FillCell(GameObject cell, int row) {
        if (row < 0) {
            return;
        }

        GEquipRow m_row_cell = cell.GetComponent<GEquipRow>();
        int i = 0;
        for (; i < m_row_cell.m_cells.Length; i++) {
            int index = row * CELL_NUM + i;
            if (index == mEquips.Count) {
                break;
            } else {
                m_row_cell.m_cells[i].SetActive(true);
                Equip equip = mEquips[index];

                GSimpleEquipCell itemCell = m_row_cell.m_cells[i].GetComponent<GSimpleEquipCell>();
                cfg.EquipmentCfg equipCfg = cfg.EquipmentCfg.Get(equip.typeId);
                int level = equip.level;

                View.SetLabelText(itemCell.txt_name, EquipmentMgr.GetEquipQualityColorString(equipCfg.quality) + equipCfg.name + (equip.level > 0 ? " +" + equip.level : string.Empty));
                View.SetUISpriteName(itemCell.m_frame, EquipmentMgr.GetEquipFrameAtlasSprite(equipCfg.quality), false);
                View.SetUISpriteName(itemCell.m_pic, equipCfg.atlas, equipCfg.picPath, equip.id == 0);

                // Owned pieces show the wearing hero's name, or grey unequipped text; placeholders
                // show the drop-source button instead.
                bool fromEquip = equip.id > 0;
                if (fromEquip) {
                    itemCell.txt_heroName.SetActive(true);
                    itemCell.m_from.SetActive(false);
                    if (equip.heroId > 0) {
                        HeroInfo heroInfo = Singleton<HeroMgr>.Instance.GetHero(equip.heroId);
                        View.SetLabelText(itemCell.txt_heroName, heroInfo.Name);
                    } else {
                        View.SetLabelText(itemCell.txt_heroName, Utils.GetString(TXT_UNEQUIPED), Color.grey);
                    }
                } else {
                    itemCell.txt_heroName.SetActive(false);
                    itemCell.m_from.SetActive(true);

                    UIContext.Attach(itemCell.btn_from, equip.typeId);
                    UIEventListener.Get(itemCell.btn_from).onClick = this.OnClickFrom;
                }
                
                // The checkbox carries the list index for OnClickCheckBox, while btn_from and
                // m_fromPic carry the type id for OnClickFrom.
                UIContext.Attach(itemCell.ckb_select, index);
                UIContext.Attach(itemCell.btn_from, equip.typeId);
                UIContext.Attach(itemCell.m_fromPic, equip.typeId);
                UIEventListener.Get(itemCell.ckb_select).onClick = this.OnClickCheckBox;
                UIEventListener.Get(itemCell.btn_from).onClick = this.OnClickFrom;
                UIEventListener.Get(itemCell.m_fromPic).onClick = this.OnClickFrom;
                // Only the cell whose index matches mIndex shows the selection mark.
                itemCell.m_cm.SetActive(index == mIndex);
            }
        }

        while (i < m_row_cell.m_cells.Length) {
            m_row_cell.m_cells[i++].SetActive(false);
        }
    }

    void OnClickCheckBox(GameObject go) {
        int index = UIContext.Get<int>(go);
        this.mEquip = mEquips[index];
        this.mIndex = index;
        FillProperty();
        this.uiScrollPanel2.UpdateAllCell(UpdateCell);
    }

    /// <summary>
    /// Toggles only the selection marks after a click; unlike FillCell it neither checks for a
    /// negative row nor hides cells past the end.
    /// </summary>
    void UpdateCell(GameObject cell, int row) {
        GEquipRow m_row_cell = cell.GetComponent<GEquipRow>();
        for (int i = 0; i < m_row_cell.m_cells.Length; i++) {
            int index = row * CELL_NUM + i;
            if (index == mEquips.Count) {
                break;
            } else {
                Equip equip = mEquips[index];

                GSimpleEquipCell itemCell = m_row_cell.m_cells[i].GetComponent<GSimpleEquipCell>();
                itemCell.m_cm.SetActive(index == mIndex);
            }
        }
    }

    void OnClickFrom(GameObject go) {
        // The attached value is a type id, so the drop source is looked up per equipment type, not
        // per piece.
        int id = UIContext.Get<int>(go);

        DropFromContext context = new DropFromContext();
        context.IdType = DropFromContext.IDType.Equip;
        context.id = id;
        context.parentPanelType = typeof(ChooseEquipPanel);
        ViewManager.Ins.ShowModalView<DropFromPanel>(-1, context);
    }

    void OnClickDrop(GameObject go) {
        // Uses the selected entry's type id, the same value the cell buttons attach.
        int id = this.mEquip.typeId;

        DropFromContext context = new DropFromContext();
        context.IdType = DropFromContext.IDType.Equip;
        context.id = id;
        context.parentPanelType = typeof(ChooseEquipPanel);
        ViewManager.Ins.ShowModalView<DropFromPanel>(-1, context);
    }

    protected override void Awake() {
        base.Awake();

        this.btn_back = transform.Find("btn_back").gameObject;
        this.btn_equip = transform.Find("btn_equip").gameObject;
        this.btn_drop = transform.Find("btn_drop").gameObject;

        this.m_scroll = transform.Find("list/m_scroll").gameObject;
        // Makes sure the row template carries the GEquipRow component that FillCell and UpdateCell
        // read.
        this.m_cell = View.AddComponentIfNotExist<GEquipRow>(transform.Find("list/m_scroll/panel/m_cell").gameObject);
        this.m_frame = this.transform.Find("property/base/m_frame").gameObject;
        this.m_qualityPic = this.transform.Find("property/base/m_qualityPic").gameObject;
        this.txt_name = this.transform.Find("property/base/txt_name").gameObject;
        this.m_pic = this.transform.Find("property/base/m_pic").gameObject;
        this.txt_desc = this.transform.Find("property/info/txt_desc").gameObject;
        this.txt_property1 = this.transform.Find("property/info/zhushuxing/txt_property1").gameObject;
        this.txt_property2 = this.transform.Find("property/info/zhushuxing/txt_property2").gameObject;
        this.txt_propName1 = this.transform.Find("property/info/zhushuxing/txt_propName1").gameObject;
        this.txt_propName2 = this.transform.Find("property/info/zhushuxing/txt_propName2").gameObject;

        ViewManager.GetInstance().addView(this);
    }
}
