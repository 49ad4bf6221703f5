/*
 * Drives a screen that lists either owned equipment or equipment fragments in a scrolling grid,
 * filtered by a type tab, with a detail pane for the selected entry and buttons to upgrade,
 * decompose, compose and look up drop sources. Every view change runs the same chain: filter
 * rebuilds the sorted id list, fillEquipGrids resets the scroll panel, which calls fillEquipCell
 * for each row of four grids, and fillInfo redraws the selection highlight and detail pane from
 * mSelectId. onShow subscribes to item and equipment events and onHide removes them. The event
 * handlers redraw a single row through UpdateCell, passing the target id in a field.
 */
using System.Collections.Generic;
using UnityEngine;
using battlelogic;

/// <summary>
/// Caches its child objects in Awake and wires handlers in onInit. mFunction and mEquipType survive
/// hiding and showing, while selection and animation state are reset in onShow.
/// </summary>
public class EquipMainPanel : View
{
    /// <summary>
    /// Text ids passed to Utils.GetString or AlertBox.Show; the three LABEL ids title the stat rows
    /// in the detail pane.
    /// </summary>
    private const int TXT_BINGLI_LABEL = 97;
    private const int TXT_WULI_LABEL = 98;
    private const int TXT_ZHILI_LABEL = 99;
    private const int TXT_EQUIP_NUM_EXCEED = 536;
    private const int TXT_NO_ENOUGH_FRAG = 545;
    private const int TXT_EQUIP_NUM = 546;
    private const int TXT_UNEQUIPED = 547;
    /// <summary>
    /// Grids per scroll row: row r shows list entries r*4 to r*4+3, so each GEquipCell needs at
    /// least this many m_equip_grids.
    /// </summary>
    private const int GRID_NUM_IN_CELL = 4;
    private const int TXT_CANNOT_DECOMPOSE_WHEN_PUT_ON = 555;

    /// <summary>
    /// Active type tab; -1 lets every equipment type through filter, and any other value is
    /// compared with EquipmentCfg.type.
    /// </summary>
    private int mEquipType;                
    /// <summary>
    /// Selects which list the panel shows; onShow accepts it as a boxed int.
    /// </summary>
    public enum Function
    {
        equip,
        frag,
    }
    private Function mFunction;    
    /// <summary>
    /// Ids currently shown, filtered and sorted; grid position i in the scroll panel maps to entry
    /// i of whichever list mFunction selects.
    /// </summary>
    private readonly List<int> mListEquipIds = new List<int>();     
    private readonly List<int> mListFragIds = new List<int>();      
    /// <summary>
    /// Selected equip id or fragment item id; 0 means nothing is selected, which hides the detail
    /// pane.
    /// </summary>
    private int mSelectId = 0;              
    /// <summary>
    /// Set when a compose result arrives so that OnItemChanged ignores the next fragment count
    /// change; it is cleared there or when the compose animation ends.
    /// </summary>
    private bool mComposing = false;        
    /// <summary>
    /// Kept for the composeAnim coroutine, which runs after OnEquipCompose has returned.
    /// </summary>
    private int mComposeEquipTypeId = 0;    
    /// <summary>
    /// These carry target ids to UpdateCell callbacks, which only receive the cell and its row
    /// index.
    /// </summary>
    private int mUpgradeEquipId = 0;        
    private int mChangedNumItemId = 0;      
    /// <summary>
    /// Default hero-name colour, read from the first grid label drawn; Color.black marks it as not
    /// yet captured.
    /// </summary>
    private Color mInitInfoColor; 

    private GameObject btn_back;
    private GameObject btn_frag_on;
    private GameObject btn_frag_off;
    private GameObject btn_equip_off;
    private GameObject btn_equip_on;
    private GameObject m_new_hint;
    private GameObject m_equip_info;
    private GameObject txt_equip_name;
    private GameObject m_equip_icon;
    private GameObject m_equip_frame;
    private GameObject txt_add_prop_desc;
    private GameObject[] m_equip_props;
    private GameObject m_equip_propsObj;
    private GEquipProp grp_attribute_1;
    private GEquipProp grp_attribute_2;
    private GameObject m_equip_rank;
    private GameObject m_equip_function;
    private GameObject btn_decompose_single;
    private GameObject btn_decompose_patch;
    private GameObject btn_upgrade;
    private GameObject scp_equip;
    private GEquipCell m_cell;
    private GameObject m_frag_function;
    private GameObject btn_compose;
    private GameObject m_effect_can_compose;
    private GameObject btn_drop_from;
    private GameObject btn_all_off;
    private GameObject btn_all_on;
    private GameObject btn_wuqi_on;
    private GameObject btn_shuji_on;
    private GameObject btn_bingfu_on;
    private GameObject btn_zuoji_on;
    private GameObject btn_wuqi_off;
    private GameObject btn_shuji_off;
    private GameObject btn_bingfu_off;
    private GameObject btn_zuoji_off;
    private GameObject m_equip_num;
    private GameObject txt_equip_num;

    public EquipMainPanel()
    {
    }

    /// <summary>
    /// Caches child objects by hierarchy path. Transform.Find returns null for a missing path, so a
    /// missing child makes the .gameObject access throw here. The panel registers itself with
    /// ViewManager last.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        btn_back = transform.Find("btn_back").gameObject;
        btn_frag_on = transform.FindChild("GameObject/btn_frag_on").gameObject;
        btn_frag_off = transform.FindChild("GameObject/btn_frag_off").gameObject;
        btn_equip_off = transform.FindChild("GameObject/btn_equip_off").gameObject;
        btn_equip_on = transform.FindChild("GameObject/btn_equip_on").gameObject;
        m_new_hint = transform.FindChild("GameObject/m_new_hint").gameObject;
        m_equip_info = transform.FindChild("m_equip_info").gameObject;
        txt_equip_name = transform.FindChild("m_equip_info/GameObject/txt_equip_name").gameObject;
        m_equip_icon = transform.FindChild("m_equip_info/GameObject/m_equip_icon").gameObject;
        m_equip_frame = transform.FindChild("m_equip_info/GameObject/m_equip_frame").gameObject;
        txt_add_prop_desc = transform.FindChild("m_equip_info/txt_add_prop_desc").gameObject;
        // Stat rows that fillInfo fills in order, starting from slot 0.
        m_equip_props = transform.FindChild("m_equip_info/m_equip_props").gameObject.GetComponent<UIGameObjectList>().objects;
        m_equip_propsObj = transform.FindChild("m_equip_info/m_equip_props").gameObject;
        grp_attribute_1 = View.AddComponentIfNotExist<GEquipProp>(transform.FindChild("m_equip_info/m_equip_props/grp_attribute_1").gameObject);
        grp_attribute_2 = View.AddComponentIfNotExist<GEquipProp>(transform.FindChild("m_equip_info/m_equip_props/grp_attribute_2").gameObject);
        m_equip_rank = transform.FindChild("m_equip_info/m_equip_rank").gameObject;
        m_equip_function = transform.FindChild("m_equip_function").gameObject;
        btn_decompose_single = transform.FindChild("m_equip_function/btn_decompose_single").gameObject;
        btn_decompose_patch = transform.FindChild("m_equip_function/btn_decompose_patch").gameObject;
        btn_upgrade = transform.FindChild("m_equip_function/btn_upgrade").gameObject;
        scp_equip = transform.FindChild("lie_biao/scp_equip").gameObject;
        m_cell = View.AddComponentIfNotExist<GEquipCell>(transform.FindChild("lie_biao/scp_equip/panel/m_cell").gameObject);
        m_frag_function = transform.FindChild("m_frag_function").gameObject;
        btn_compose = transform.FindChild("m_frag_function/btn_compose").gameObject;
        m_effect_can_compose = transform.FindChild("m_frag_function/btn_compose/m_effect_can_compose").gameObject;
        btn_drop_from = transform.FindChild("m_frag_function/btn_drop_from").gameObject;
        btn_all_off = transform.FindChild("zuoanniu/btn_all_off").gameObject;
        btn_all_on = transform.FindChild("zuoanniu/btn_all_on").gameObject;
        btn_wuqi_on = transform.FindChild("zuoanniu/btn_wuqi_on").gameObject;
        btn_shuji_on = transform.FindChild("zuoanniu/btn_shuji_on").gameObject;
        btn_bingfu_on = transform.FindChild("zuoanniu/btn_bingfu_on").gameObject;
        btn_zuoji_on = transform.FindChild("zuoanniu/btn_zuoji_on").gameObject;
        btn_wuqi_off = transform.FindChild("zuoanniu/btn_wuqi_off").gameObject;
        btn_shuji_off = transform.FindChild("zuoanniu/btn_shuji_off").gameObject;
        btn_bingfu_off = transform.FindChild("zuoanniu/btn_bingfu_off").gameObject;
        btn_zuoji_off = transform.FindChild("zuoanniu/btn_zuoji_off").gameObject;
        m_equip_num = transform.FindChild("m_equip_num").gameObject;
        txt_equip_num = transform.FindChild("m_equip_num/txt_equip_num").gameObject;
        ViewManager.GetInstance().addView(this);
    }

    protected override void onInit()
    {
        // Tags each tab button, on and off variants alike, with the type value OnClickClassifyBtn
        // reads back; -1 is the all tab.
        UIContext.Attach(btn_all_on, -1);
        UIContext.Attach(btn_all_off, -1);
        UIContext.Attach(btn_shuji_on, 1);
        UIContext.Attach(btn_shuji_off, 1);
        UIContext.Attach(btn_wuqi_on, 0);
        UIContext.Attach(btn_wuqi_off, 0);
        UIContext.Attach(btn_zuoji_on, 3);
        UIContext.Attach(btn_zuoji_off, 3);
        UIContext.Attach(btn_bingfu_on, 2);
        UIContext.Attach(btn_bingfu_off, 2);

        UIEventListener.Get(btn_all_on).onClick = OnClickClassifyBtn;
        UIEventListener.Get(btn_all_off).onClick = OnClickClassifyBtn;
        UIEventListener.Get(btn_shuji_on).onClick = OnClickClassifyBtn;
        UIEventListener.Get(btn_shuji_off).onClick = OnClickClassifyBtn;
        UIEventListener.Get(btn_wuqi_on).onClick = OnClickClassifyBtn;
        UIEventListener.Get(btn_wuqi_off).onClick = OnClickClassifyBtn;
        UIEventListener.Get(btn_zuoji_on).onClick = OnClickClassifyBtn;
        UIEventListener.Get(btn_zuoji_off).onClick = OnClickClassifyBtn;
        UIEventListener.Get(btn_bingfu_on).onClick = OnClickClassifyBtn;
        UIEventListener.Get(btn_bingfu_off).onClick = OnClickClassifyBtn;

        UIEventListener.Get(btn_equip_on).onClick = OnClickEquipBtn;
        UIEventListener.Get(btn_equip_off).onClick = OnClickEquipBtn;
        UIEventListener.Get(btn_frag_on).onClick = OnClickFragBtn;
        UIEventListener.Get(btn_frag_off).onClick = OnClickFragBtn;

        UIEventListener.Get(btn_back).onClick = OnClickBack;
        UIEventListener.Get(btn_upgrade).onClick = OnClickUpgrade;
        UIEventListener.Get(btn_decompose_patch).onClick = OnClickDecomposePatch;
        UIEventListener.Get(btn_compose).onClick = OnClickCompose;
        UIEventListener.Get(btn_decompose_single).onClick = OnClickDecomposeSingle;
        UIEventListener.Get(btn_drop_from).onClick = OnClickDropFrom;

        // Starts on the equipment list with every type shown. onShow does not reset these, so the
        // last tab and list persist when the panel is reopened.
        mFunction = Function.equip; 
        mEquipType = -1;            
    }

    protected override void onDestroy()
    {
        // Removes the hide hook in case the panel is destroyed while the batch decompose panel is
        // open.
        ViewManager.GetInstance().RemoveOnHideEvent(typeof(BreakMultiEquipPanel), OnBreakMultiEquiPanelHide);
    }

	/// <summary>
	/// An optional param selects the list. It must be a boxed int, because it is unboxed to int
	/// before the cast to Function.
	/// </summary>
	protected override void onShow(object param = null, System.Type childView = null)
	{
		if (param != null)
		{
			mFunction = (Function)(int)param;
		}

        // These subscriptions pair with the removals in onHide, so the handlers fire only while
        // the panel is shown.
        ItemEvent.itemChangedEvent += OnItemChanged; 
        EquipmentEvent.OnEquipCompose += this.OnEquipCompose;
        EquipmentEvent.OnEquipDecompose += this.OnEquipDecompose;
        EquipmentEvent.OnEquipUpgrade += this.OnEquipUpgrade;

        // Clears transient selection and animation state from the previous showing; setting black
        // makes fillEquipGrid recapture the label colour.
        mComposing = false;
        mSelectId = 0;
        mComposeEquipTypeId = 0;
        mUpgradeEquipId = 0;
        mChangedNumItemId = 0;
        mInitInfoColor = Color.black;

        // Order matters: filter builds the id list that the grid fill and fillInfo read.
        setFunctionButtons(mFunction);
        setClassifyButtons(mEquipType);
        filter();
        fillEquipGrids(); 
        fillInfo();     
        fillEquipNum(); 
        updateComposeHint();
    }

    protected override void onHide(System.Type childView = null)
    {
        ItemEvent.itemChangedEvent -= OnItemChanged;
        EquipmentEvent.OnEquipCompose -= this.OnEquipCompose;
        EquipmentEvent.OnEquipDecompose -= this.OnEquipDecompose;
        EquipmentEvent.OnEquipUpgrade -= this.OnEquipUpgrade;
    }

    /// <summary>
    /// Clicking the active tab again returns early. Otherwise the selection is cleared, because the
    /// old id may not pass the new filter, and the list and pane are rebuilt. The equipment counter
    /// is left alone because a type filter does not change it.
    /// </summary>
    private void OnClickClassifyBtn(GameObject go)
	{
		Singleton<AudioMgr>.Instance.PlayClickButton();
		int type = UIContext.Get<int>(go);
        
		if (mEquipType == type)
		{
			return;
		}

		mSelectId = 0;
		mEquipType = type;

		setClassifyButtons(type);
		filter();
		fillEquipGrids();
		fillInfo();
	}

	//设置按钮状态
    private void setClassifyButtons(int equipType)
    {
        // Turns every tab to its off look first, then the switch lights the tab matching
        // equipType; a value with no case leaves all tabs off.
        btn_all_on.SetActive(false);
        btn_all_off.SetActive(true);
        btn_shuji_on.SetActive(false);
        btn_shuji_off.SetActive(true);
        btn_wuqi_on.SetActive(false);
        btn_wuqi_off.SetActive(true);
        btn_zuoji_on.SetActive(false);
        btn_zuoji_off.SetActive(true);
        btn_bingfu_on.SetActive(false);
        btn_bingfu_off.SetActive(true);

        switch (equipType)
        {
            case -1:
                btn_all_on.SetActive(true);
                btn_all_off.SetActive(false);
                break;
            case 2:     
                btn_bingfu_on.SetActive(true);
                btn_bingfu_off.SetActive(false);
                break;
            case 0:     
                btn_wuqi_on.SetActive(true);
                btn_wuqi_off.SetActive(false);
                break;
		    case 3:     
				btn_zuoji_on.SetActive(true);
                btn_zuoji_off.SetActive(false);
				break;
		    case 1:     
				btn_shuji_on.SetActive(true);
                btn_shuji_off.SetActive(false);
                break;
        }
    }

    //根据装备类型过滤装备和碎片
    private void filter()
    {
        // In equipment mode, every owned Equip whose config type matches is listed, or all of them
        // when mEquipType is -1, sorted with the WithHero ordering.
        if (mFunction == Function.equip)
        {
            mListEquipIds.Clear();
            List<Equip> equipList = Singleton<EquipmentMgr>.Instance.ListEquip;
            foreach (Equip equip in equipList)
            {
                cfg.EquipmentCfg equipCfg = cfg.EquipmentCfg.Get(equip.typeId);
                if (equipCfg.type == mEquipType ||
                    mEquipType == -1)
                {
                    mListEquipIds.Add(equip.id);
                }
            }

            mListEquipIds.Sort(new EquipIdCompare(EquipIdCompare.SortMethod.WithHero));
        }
        else
        {
            // Fragment mode scans every item config rather than the inventory. Entries of type 1
            // that the player holds at least one of are mapped to the equipment type they build
            // and kept when that type matches the tab.
            mListFragIds.Clear();
            
            List<cfg.ItemsCfg> allList = cfg.ItemsCfg.GetAllList();
            foreach (cfg.ItemsCfg data in allList)
            {
                if (data.type != 1)
                    continue;

                int fragNum = Singleton<ItemMgr>.Instance.GetItemNum(data.itemId);
                if (fragNum == 0)
                    continue;

                int equipTypeId = Singleton<ItemMgr>.Instance.GetEquipTypeIdFromEquipFragId(data.itemId);
                cfg.EquipmentCfg equipCfg = cfg.EquipmentCfg.Get(equipTypeId);
                if (equipCfg.type == mEquipType ||
                    mEquipType == -1)
                {
                    mListFragIds.Add(data.itemId);
                }
            }

            // OnItemChanged later appends new fragments to the end of this list without sorting
            // again.
            mListFragIds.Sort(new EquipFragComposeCompare());
        }
    }

    //装备按钮
    private void OnClickEquipBtn(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        // Switching lists clears the selection, because an equip id means nothing in the fragment
        // list and the reverse.
        if (mFunction == Function.equip)
        {
            return;
        }

        // The equipment counter is visible only in equipment mode; OnClickFragBtn hides it.
        m_equip_num.SetActive(true);

        mSelectId = 0;
        mFunction = Function.equip;

        setFunctionButtons(mFunction);
        filter();
        fillEquipGrids();   
        fillInfo();         
        fillEquipNum();         
    }

    //碎片按钮
    private void OnClickFragBtn(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        if (mFunction == Function.frag)
        {
            return;
        }

        m_equip_num.SetActive(false);

        mSelectId = 0;
        mFunction = Function.frag;

        setFunctionButtons(mFunction);
        filter();
        fillEquipGrids();   
        fillInfo();     
    }

    /// <summary>
    /// Draws one grid for an equip id or a fragment item id, depending on mFunction. It tags the
    /// grid with the id so that click, selection and animation handlers can find it later.
    /// </summary>
    private void fillEquipGrid(GEquipGrid gEquipGrid, int id)
    {
        int equipLevel = 0; 
        int typeId = 0; 
        // The first call after onShow captures the label's designed colour, so hero names keep it
        // after grids have been drawn in grey.
        if (mInitInfoColor == Color.black)
        {
            mInitInfoColor = gEquipGrid.txt_info.GetComponent<UILabel>().color;
        }

        if (mFunction == Function.equip)
        {
            gEquipGrid.m_equip_frag.SetActive(false);

            Equip equip = Singleton<EquipmentMgr>.Instance.GetEquip(id);
            typeId = equip.typeId;
            equipLevel = equip.level;
            // A heroId above 0 means a hero wears the piece, so the wearer's name is shown;
            // otherwise the unequipped text appears in grey.
            if (equip.heroId > 0)
            {
                HeroInfo heroInfo = Singleton<HeroMgr>.Instance.GetHero(equip.heroId);
                View.SetLabelText(gEquipGrid.txt_info, heroInfo.Name, mInitInfoColor);
            }
            else
            {
                View.SetLabelText(gEquipGrid.txt_info, Utils.GetString(TXT_UNEQUIPED), Color.grey);
            }
        }
        else
        {
            typeId = Singleton<ItemMgr>.Instance.GetEquipTypeIdFromEquipFragId(id);

            gEquipGrid.m_equip_frag.SetActive(true);
            cfg.EquipmentCfg equipCfg = cfg.EquipmentCfg.Get(typeId);

            int fragNum = Singleton<ItemMgr>.Instance.GetItemNum(id);
            // Shows held over needed, for example 7/10 in red or 12/10 in green, where needed is
            // synthesisItemNum of the equipment the fragment builds.
            View.SetLabelText(gEquipGrid.txt_info, fragNum + "/" + equipCfg.synthesisItemNum, fragNum >= equipCfg.synthesisItemNum ? Color.green : Color.red);
        }

        cfg.EquipmentCfg eCfg = cfg.EquipmentCfg.Get(typeId);

        View.SetUISpriteName(gEquipGrid.m_equip_frame, EquipmentMgr.GetEquipFrameAtlasSprite(eCfg.quality), false);
        View.SetUISpriteName(gEquipGrid.m_equip_icon, eCfg.atlas, eCfg.picPath, false);
        // The name is prefixed with the quality colour string and suffixed with the level when it
        // is above 0, so level 3 reads as name +3.
        View.SetLabelText(gEquipGrid.txt_equip_name, EquipmentMgr.GetEquipQualityColorString(eCfg.quality) + eCfg.name + (equipLevel > 0 ? " +" + equipLevel : string.Empty), Color.white);

        // Clears any compose effect left on a reused grid.
        gEquipGrid.m_effect_composing.SetActive(false);

        gEquipGrid.m_select.SetActive(mSelectId == id);

        // OnClickEquipGrid, fillEquipCellSelect and the single-row refresh callbacks read this
        // attached id.
        UIContext.Attach(gEquipGrid.gameObject, id);
        UIEventListener.Get(gEquipGrid.gameObject).onClick = OnClickEquipGrid;
    }

	//铺所有装备的cell
    private void fillEquipGrids()
    {
        // Clears and resets the scroll panel with the row count rounded up: 9 entries give 9/4 =
        // 2, plus 1 for the remainder, so 3 rows, each filled by fillEquipCell.
        UIScrollPanel2 scrollPanel = scp_equip.GetComponent<UIScrollPanel2>();
        scrollPanel.Clear();

        int count = mFunction == Function.equip ? mListEquipIds.Count : mListFragIds.Count;
        scrollPanel.Reset(count / GRID_NUM_IN_CELL + (count % GRID_NUM_IN_CELL > 0 ? 1 : 0), fillEquipCell);
    }

    //铺一个装备cell
    private void fillEquipCell(GameObject cell, int index)
    {
        // A negative index returns without touching the cell.
        if (index < 0)
        {
            return;
        }

        GEquipCell gEquipCell = cell.GetComponent<GEquipCell>();
        int count = mFunction == Function.equip ? mListEquipIds.Count : mListFragIds.Count;

        // Walks the four list positions of this row. With 9 entries, row 2 covers positions 8 to
        // 11, so it shows position 8 and hides the three grids past the end.
        for (int i = index * GRID_NUM_IN_CELL; i < (index + 1) * GRID_NUM_IN_CELL; i++)
        {
            if (i >= count)
            {
                gEquipCell.m_equip_grids[i - index * GRID_NUM_IN_CELL].SetActive(false);
            }
            else
            {
                int id = mFunction == Function.equip ? mListEquipIds[i] : mListFragIds[i];

                gEquipCell.m_equip_grids[i - index * GRID_NUM_IN_CELL].SetActive(true);
                
                GEquipGrid gEquipGrid = gEquipCell.m_equip_grids[i - index * GRID_NUM_IN_CELL].GetComponent<GEquipGrid>();
                fillEquipGrid(gEquipGrid, id);
            }
        }
    }

	//设置装备碎片按钮
    private void setFunctionButtons(Function function)
    {
        // Each mode has an on button and an off button, and exactly one of each pair is visible.
        if (function == Function.equip)
        {
            btn_equip_on.SetActive(true);
            btn_equip_off.SetActive(false);
            btn_frag_on.SetActive(false);
            btn_frag_off.SetActive(true);
        }
        else
        {
            btn_equip_on.SetActive(false);
            btn_equip_off.SetActive(true);
            btn_frag_on.SetActive(true);
            btn_frag_off.SetActive(false);
        }
    }

	//铺右边信息窗口
    private void fillInfo()
    {
        // Refreshes the highlight in every row first, so the grids agree with mSelectId before the
        // pane is redrawn.
        updateSelect();

        btn_decompose_patch.SetActive(Singleton<EquipmentMgr>.Instance.ListEquip.Count > 0);
		// With no selection the pane is hidden and only the list-level action stays: batch
		// decompose in equipment mode, and no button in fragment mode.
		if (mSelectId == 0)
        {
            //没有装备
            m_equip_info.SetActive(false);
            if (mFunction == Function.equip)
            {
                btn_decompose_single.SetActive(false);
                btn_decompose_patch.SetActive(true);
                btn_upgrade.SetActive(false);
                m_equip_function.SetActive(true);
                m_frag_function.SetActive(false);
            }
            else
            {
                btn_compose.SetActive(false);
                btn_drop_from.SetActive(false);
                m_equip_function.SetActive(false);
                m_frag_function.SetActive(true);
            }
            return;
        }

		//有当前选中装备
		m_equip_info.SetActive(true);
        // Turns all action buttons on; the mode check below decides which of the two button groups
        // is visible.
        btn_upgrade.SetActive(true);
        btn_decompose_single.SetActive(true);
        btn_decompose_patch.SetActive(true);
        btn_compose.SetActive(true);
        btn_drop_from.SetActive(true);

        int id = mSelectId;
        int equipLevel = 0; 
        int typeId = 0; 

        // Fragments have no level, so equipLevel stays 0 and the pane shows the level-0 stats of
        // the equipment the fragment builds.
        if (mFunction == Function.equip)
        {
            Equip equip = Singleton<EquipmentMgr>.Instance.GetEquip(id);
            typeId = equip.typeId;
            equipLevel = equip.level;
        }
        else
        {
            typeId = Singleton<ItemMgr>.Instance.GetEquipTypeIdFromEquipFragId(id);
        }
        
        cfg.EquipmentCfg eCfg = cfg.EquipmentCfg.Get(typeId);

        if (mFunction == Function.equip)
        {
            m_equip_function.SetActive(true);
            m_frag_function.SetActive(false);
        }
        else if (mFunction == Function.frag)
        {
            m_equip_function.SetActive(false);
            m_frag_function.SetActive(true);

            int fragNum = Singleton<ItemMgr>.Instance.GetItemNum(id);
            // The compose glow shows when enough fragments are held, for example 10 needed and 10
            // held.
            m_effect_can_compose.SetActive(eCfg.synthesisItemNum <= fragNum);
        }

        View.SetUISpriteName(m_equip_rank, EquipmentMgr.GetEquipLabelAtlasSprite(eCfg.quality), false);
        View.SetUISpriteName(m_equip_frame, EquipmentMgr.GetEquipFrameAtlasSprite(eCfg.quality), false);
        View.SetUISpriteName(m_equip_icon, eCfg.atlas, eCfg.picPath, false);
        View.SetLabelText(txt_equip_name, EquipmentMgr.GetEquipQualityColorString(eCfg.quality) + eCfg.name + (equipLevel > 0 ? " +" + equipLevel : string.Empty), Color.white);
        View.SetLabelText(txt_add_prop_desc, eCfg.extraAttributeDesc);

        // Stats are looked up from the config id and the level, so a +3 piece shows its level-3
        // values.
        int wuli = EquipmentMgr.GetWuli(eCfg.id, equipLevel);
        int zhili = EquipmentMgr.GetZhili(eCfg.id, equipLevel);
        int bingli = EquipmentMgr.GetBingli(eCfg.id, equipLevel);

        // Positive stats fill m_equip_props from slot 0 in the order bingli, wuli, zhili. With
        // bingli 0, wuli 12 and zhili 5, slot 0 shows wuli, slot 1 shows zhili, and the loop below
        // hides the remaining slots.
        int index = 0;

        if (bingli > 0)
        {
            GEquipProp prop = m_equip_props[index].GetComponent<GEquipProp>();
            prop.txt_label.SetActive(true);
            prop.txt_prop.SetActive(true);
            View.SetLabelText(prop.txt_label, Utils.GetString(TXT_BINGLI_LABEL));
            View.SetLabelText(prop.txt_prop, "+" + bingli);
            index++;
        }

        if (wuli > 0)
        {
            GEquipProp prop = m_equip_props[index].GetComponent<GEquipProp>();
            prop.txt_label.SetActive(true);
            prop.txt_prop.SetActive(true);
            View.SetLabelText(prop.txt_label, Utils.GetString(TXT_WULI_LABEL));
            View.SetLabelText(prop.txt_prop, "+" + wuli);
            index++;
        }

        if (zhili > 0)
        {
            GEquipProp prop = m_equip_props[index].GetComponent<GEquipProp>();
            prop.txt_label.SetActive(true);
            prop.txt_prop.SetActive(true);
            View.SetLabelText(prop.txt_label, Utils.GetString(TXT_ZHILI_LABEL));
            View.SetLabelText(prop.txt_prop, "+" + zhili);
            index++;
        }

        for (int i = index; i < m_equip_props.Length; ++i)
        {
            GEquipProp prop = m_equip_props[i].GetComponent<GEquipProp>();
            prop.txt_label.SetActive(false);
            prop.txt_prop.SetActive(false);
        }
    }

    private void OnClickEquipGrid(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        // Reads the id attached in fillEquipGrid; only the highlight and the pane are redrawn, not
        // the list.
        int id = UIContext.Get<int>(go);
        mSelectId = id;

        fillInfo();
    }

    private void updateSelect()
    {
        // Recomputes the same rounded-up row count as fillEquipGrids and has the panel rerun
        // fillEquipCellSelect on each row.
        UIScrollPanel2 scrollPanel = scp_equip.GetComponent<UIScrollPanel2>();
        int count = mFunction == Function.equip ? mListEquipIds.Count : mListFragIds.Count;
        int cellNum = count / GRID_NUM_IN_CELL + (count % GRID_NUM_IN_CELL > 0 ? 1 : 0);
        for (int i = 0; i < cellNum; ++i)
        {
            scrollPanel.UpdateCell(i, fillEquipCellSelect);
        }
    }

    private void fillEquipCellSelect(GameObject cell, int index)
    {
        if (index < 0)
        {
            return;
        }

        GEquipCell gEquipCell = cell.GetComponent<GEquipCell>();
        foreach (GameObject grid in gEquipCell.m_equip_grids)
        {
            // Hidden grids are skipped because their attached id may belong to an earlier fill.
            if (!grid.activeSelf) continue;
            int id = UIContext.Get<int>(grid);
            GEquipGrid gEquipGrid = grid.GetComponent<GEquipGrid>();
            gEquipGrid.m_select.SetActive(mSelectId == id);
        }
    }

    private void OnClickBack(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        Hide();
    }

	//强化
    private void OnClickUpgrade(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        // The upgrade panel receives the selected equip id as its parameter.
        ViewManager.GetInstance().ShowModalView<EquipUpgradePanel>(-1, mSelectId);
    }

	//批量分解
    private void OnClickDecomposePatch(GameObject go)
    {
        // Stops handling single decompose events while the batch panel is open, so
        // OnEquipDecompose does not open reward panels or rebuild the list on each one.
        // OnBreakMultiEquiPanelHide subscribes again and refreshes once.
        EquipmentEvent.OnEquipDecompose -= this.OnEquipDecompose;
        Singleton<AudioMgr>.Instance.PlayClickButton();
        ViewManager.GetInstance().AddOnHideEvent<BreakMultiEquipPanel>(OnBreakMultiEquiPanelHide);
        ViewManager.GetInstance().ShowModalView<BreakMultiEquipPanel>();
    }

    /// <summary>
    /// Runs when the batch panel hides. It restores the decompose subscription and removes itself
    /// so it fires only once, then rebuilds everything with the selection cleared.
    /// </summary>
    private void OnBreakMultiEquiPanelHide(System.Type viewType)
    {
        EquipmentEvent.OnEquipDecompose += this.OnEquipDecompose;
        ViewManager.GetInstance().RemoveOnHideEvent(viewType, OnBreakMultiEquiPanelHide);

        filter();
        fillEquipGrids();
        // The selection is cleared after the grid rebuild; the updateSelect call inside fillInfo
        // then redraws the highlights to match.
        mSelectId = 0;
        fillInfo();
        fillEquipNum();
    }

	//合成
    private void OnClickCompose(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();

        if (mSelectId == 0)
        {
            return;
        }

        // Composing adds a piece of equipment, so it is refused with an alert when the equipment
        // count is at its limit.
        if (Singleton<EquipmentMgr>.Instance.IsEquipNumExceedLimit())
        {
            AlertBox.Show(TXT_EQUIP_NUM_EXCEED);
            return;
        }

        int equipTypeId = Singleton<ItemMgr>.Instance.GetEquipTypeIdFromEquipFragId(mSelectId);
        int fragNum = Singleton<ItemMgr>.Instance.GetItemNum(mSelectId);
        cfg.EquipmentCfg equipCfg = cfg.EquipmentCfg.Get(equipTypeId);
        // Requests one piece of the equipment type this fragment builds; the grid is updated later
        // in OnEquipCompose.
        if (fragNum >= equipCfg.synthesisItemNum)
        {
            Dictionary<int, int> composeToEquipDict = new Dictionary<int, int>();
            composeToEquipDict[equipTypeId] = 1;
            Singleton<EquipmentMgr>.Instance.ComposeEquipment(composeToEquipDict);
        }
        else
        {
            AlertBox.Show(TXT_NO_ENOUGH_FRAG);
        }
    }

    // 单个分解
    private void OnClickDecomposeSingle(GameObject go)
    {
        if (mSelectId == 0)
        {
            return;
        }

        // Only equipment can be decomposed. Worn pieces are refused with an alert before the break
        // panel opens with the equip id.
        if (mFunction == Function.frag)
        {
            return;
        }

        Equip equip = Singleton<EquipmentMgr>.Instance.GetEquip(mSelectId);
        if (equip.heroId > 0)
        {
            AlertBox.Show(TXT_CANNOT_DECOMPOSE_WHEN_PUT_ON);
            return;
        }

        ViewManager.Ins.ShowModalView<BreakEquipPanel>(-1, mSelectId);
    }

    // 获得途径
    private void OnClickDropFrom(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();

        if (mSelectId == 0)
        {
            return;
        }

        // The selected fragment's item id is passed as an Item id, with this panel as the parent.
        DropFromContext dropFromContext = new DropFromContext();
        dropFromContext.IdType = DropFromContext.IDType.Item;
        dropFromContext.id = mSelectId;
        dropFromContext.parentPanelType = typeof(EquipMainPanel);
        ViewManager.GetInstance().ShowModalView<DropFromPanel>(-1, dropFromContext);
    }

    private void fillEquipNum()
    {
        // Formats the owned count over RoleMgr.EquipMax, such as 37/100, into text 546.
        View.SetLabelText(txt_equip_num, Utils.GetString(TXT_EQUIP_NUM, Singleton<EquipmentMgr>.Instance.ListEquip.Count + "/" + Singleton<RoleMgr>.Instance.EquipMax));
    }

    private void OnEquipCompose(int equipTypeId)
    {
        // Reacts only in fragment mode. It finds the list position of the fragment that the
        // composed type is built from and reruns just that row; position 6 gives row 6/4 = 1. A
        // fragment not in the list falls back to position 0.
        if (mFunction != Function.frag)
        {
            return;
        }

        // Setting mComposing makes OnItemChanged skip the fragment count change that this compose
        // causes.
        mComposing = true;
        mComposeEquipTypeId = equipTypeId;

        cfg.EquipmentCfg equipCfg = cfg.EquipmentCfg.Get(mComposeEquipTypeId);
        int itemId = equipCfg.synthesisItemId;

        int indx = 0;
        for (int i = 0; i < mListFragIds.Count; ++i)
        {
            if (mListFragIds[i] == itemId)
            {
                indx = i;
                break;
            }
        }

        UIScrollPanel2 scrollPanel = scp_equip.GetComponent<UIScrollPanel2>();
        scrollPanel.UpdateCell(indx / GRID_NUM_IN_CELL, fillEquipCellComposeAnim);
    }

    System.Collections.IEnumerator composeAnim(GameObject cell)
    {
        // Runs as a coroutine. num is the current fragment count minus the compose cost, so 25
        // held and 10 needed gives 15.
        cfg.EquipmentCfg equipmentCfg = cfg.EquipmentCfg.Get(mComposeEquipTypeId);
        int itemId = equipmentCfg.synthesisItemId;
        int num = Singleton<ItemMgr>.Instance.GetItemNum(itemId) - equipmentCfg.synthesisItemNum;
        GEquipCell gEquipCell = cell.GetComponent<GEquipCell>();

        foreach (GameObject equipGrid in gEquipCell.m_equip_grids)
        {
            if (!equipGrid.activeSelf)
            {
                continue;
            }
            int attachedId = UIContext.Get<int>(equipGrid);
            if (attachedId == itemId)
            {
                GEquipGrid gEquipGrid = equipGrid.GetComponent<GEquipGrid>();

                // Restarts the grid's effect and shows it for two seconds; the list is changed
                // only after that.
                Utils.ResetEffect(gEquipGrid.m_effect_composing);
                gEquipGrid.m_effect_composing.SetActive(true);

                yield return new WaitForSeconds(2.0f);

                gEquipGrid.m_effect_composing.SetActive(false);
                // When fragments are left, the grid is redrawn with the new count.
                if (num > 0)
                {
                    fillEquipGrid(gEquipGrid, itemId); 
                }
                break;
            }
        }

        // When exactly zero are left, the fragment leaves the list, and the selection too if it
        // pointed at this fragment, then the list and pane are rebuilt.
        if (num == 0)
        {
            mListFragIds.Remove(itemId);
            if (mSelectId == itemId)
            {
                mSelectId = 0;
            }
            fillEquipGrids(); 
            fillInfo();     
        }

        // After the wait this shows the result panel and updates the hint, the counter and the
        // glow. The glow stays on only if the remaining count still covers another compose.
        // mComposing is cleared even if OnItemChanged did not consume it.
        ComposeContext composeContext = new ComposeContext();
        composeContext.type = ComposeContext.ComposeType.Equip;
        composeContext.id = mComposeEquipTypeId;
        ViewManager.GetInstance().ShowModalView<ComposeResultPanel>(-1, composeContext);

        updateComposeHint();
        fillEquipNum();         
        m_effect_can_compose.SetActive(equipmentCfg.synthesisItemNum <= num);
        mComposing = false;
    }

    /// <summary>
    /// Starts composeAnim for the row the panel passes back; a negative index is ignored.
    /// </summary>
    private void fillEquipCellComposeAnim(GameObject cell, int index)
    {
        if (index < 0)
        {
            return;
        }

        StartCoroutine(composeAnim(cell));
    }

    private void updateComposeHint()
    {
        // Number of equipment pieces that can be composed now. Any value above 0 lights this
        // panel's hint and, when a listener is registered, the main panel's equip hint.
        int num = Singleton<ItemMgr>.Instance.CanComposeEquipNum();
        if (RoleEvent.updateHint != null)
        {
            RoleEvent.updateHint(MainPanel.HintType.Equip, num > 0);
        }

        m_new_hint.SetActive(num > 0);
    }

    private void OnEquipDecompose(int itemAmount)
    {
        // Reacts only in equipment mode. It shows the amount received as a reward of the
        // ITEM_JINGTIE_ID item, then clears the selection and rebuilds the list, pane and counter.
        if (mFunction != Function.equip)
        {
            return;
        }

        GeneralRewardPanel.RewardContext context = new GeneralRewardPanel.RewardContext();
        context.dropDetail = new packages.msg.DropDetail();
        context.dropDetail.dropItems = new Dictionary<int, int>();
        context.dropDetail.dropItems[cfg.Consts.ITEM_JINGTIE_ID] = itemAmount;
        ViewManager.GetInstance().ShowModalView<GeneralRewardPanel>(-1, context);

        mSelectId = 0;
        filter();
        fillEquipGrids();
        fillInfo();
        fillEquipNum();
    }
    
    // 强化成功
    private void OnEquipUpgrade(int equipId)
    {
		// Stores the id for fillEquipCellUpgrade and reruns only the row that holds it; position 5
		// is row 1. An id not in the list falls back to row 0, where no grid matches and nothing
		// is redrawn. The pane is redrawn only if the upgraded piece is selected.
		mUpgradeEquipId = equipId;
        int indx = 0;
        for (int i = 0; i < mListEquipIds.Count; ++i)
        {
            if (mListEquipIds[i] == equipId)
            {
                indx = i;
                break;
            }
        }

        UIScrollPanel2 scrollPanel = scp_equip.GetComponent<UIScrollPanel2>();
        scrollPanel.UpdateCell(indx / GRID_NUM_IN_CELL, fillEquipCellUpgrade);

        if (mSelectId == equipId)
        {
            fillInfo();
        }
    }

    private void fillEquipCellUpgrade(GameObject cell, int index)
    {
        if (index < 0)
        {
            return;
        }

        GEquipCell gEquipCell = cell.GetComponent<GEquipCell>();

        // Redraws the one active grid tagged with mUpgradeEquipId, so its name shows the new
        // level.
        foreach (GameObject equipGrid in gEquipCell.m_equip_grids)
        {
            if (!equipGrid.activeSelf)
            {
                continue;
            }

            int attachedId = UIContext.Get<int>(equipGrid);
            if (attachedId == mUpgradeEquipId)
            {
                GEquipGrid gEquipGrid = equipGrid.GetComponent<GEquipGrid>();
                fillEquipGrid(gEquipGrid, mUpgradeEquipId); //填充对应的grid
                break;
            }
        }
    }

    private void OnItemChanged(int itemId, int num)
    {
        // Handles changes only in fragment mode, and only for items that EquipmentMgr reports as
        // equipment fragments.
        if (mFunction != Function.frag)
        {
            return;
        }

        if (!Singleton<EquipmentMgr>.Instance.IsItemEquipFrag(itemId))
        {
            return;
        }

        // Skips the first change after a compose, because composeAnim performs that update itself
        // after its animation.
        if (mComposing)
        {
            mComposing = false; //合成时的数量变化不处理
            return;
        }

        // If num is positive and the fragment is already listed, only its row is redrawn; a new
        // fragment is appended and the list rebuilt. If num is not positive, the fragment is
        // dropped, the selection is cleared if it pointed at it, and the list is rebuilt.
        if (num > 0)
        {
            if (mListFragIds.Contains(itemId))
            {
                mChangedNumItemId = itemId;

                int indx = 0;
                for (int i = 0; i < mListFragIds.Count; ++i)
                {
                    if (mListFragIds[i] == itemId)
                    {
                        indx = i;
                        break;
                    }
                }

                UIScrollPanel2 scrollPanel = scp_equip.GetComponent<UIScrollPanel2>();
                scrollPanel.UpdateCell(indx / GRID_NUM_IN_CELL, fillEquipGridFragNumChanged);
            }
            else
            {
                mListFragIds.Add(itemId);
                fillEquipGrids(); 
                fillInfo();     
            }
        }
        else
        {
            if (mListFragIds.Contains(itemId))
            {
                mListFragIds.Remove(itemId);
                if (mSelectId == itemId)
                {
                    mSelectId = 0;
                }
                fillEquipGrids(); 
                fillInfo();     
            }
        }

        // Runs for every handled fragment change, so the compose hint follows the counts.
        updateComposeHint();
    }

    private void fillEquipGridFragNumChanged(GameObject cell, int index)
    {
        if (index < 0)
        {
            return;
        }

        GEquipCell gEquipCell = cell.GetComponent<GEquipCell>();

        // Redraws only the active grid tagged with mChangedNumItemId, which updates its
        // held/needed text and colour.
        foreach (GameObject equipGrid in gEquipCell.m_equip_grids)
        {
            if (!equipGrid.activeSelf)
            {
                continue;
            }

            int attachedId = UIContext.Get<int>(equipGrid);
            if (attachedId == mChangedNumItemId)
            {
                GEquipGrid gEquipGrid = equipGrid.GetComponent<GEquipGrid>();
                fillEquipGrid(gEquipGrid, mChangedNumItemId);
                break;
            }
        }
    }
}
