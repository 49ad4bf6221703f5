/*
 * Lists the player's owned hero fragments in a scroll panel of five-slot rows, filtered by hero
 * quality, and lets the player compose a hero, open the drop source panel or open hero info. Each
 * filter button resets the toggle buttons, rebuilds mListHeroFragIds through filter(), then
 * fillHeroFrags() sizes the scroll panel, which calls FillFunc per row and fillHeroFragGrid per
 * slot. Each grid stores its item id on its buttons and its hero type id on its icon and root
 * object through UIContext, and the click and event handlers read these back. The compose and
 * item-change handlers are subscribed in onShow and removed in onHide. A compose event sets
 * mComposing, plays an effect on the matching grid, refreshes the list and opens the result panel,
 * and the next hero-fragment item change is then ignored once.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using battlelogic;

public class HeroFragPanel : View
{
    // 一行显示的碎片个数
    private const int LINE_CELL_NUM = 5;

    /// <summary>
    /// Text id passed to AlertBox.Show when the hero count has reached RoleMgr's HeroNumMax.
    /// </summary>
    private const int TXT_EXCEED_HERO_MAX_NUM = 47;

    /// <summary>
    /// all keeps every owned fragment, gold keeps heroes of quality 4 (btn_5) and silver keeps
    /// quality 3 (btn_4).
    /// </summary>
    private enum Filter
    {
        all,
        gold,
        silver
    }

    /// <summary>
    /// Reset to all each time the panel is shown.
    /// </summary>
    private Filter mFilter;

    private UIScrollPanel2 mUiScrollPanel;

    /// <summary>
    /// Item ids of owned fragments that pass mFilter, in HeroFragCompare order; the id at index n
    /// goes to row n / 5, slot n % 5.
    /// </summary>
    private readonly List<int> mListHeroFragIds = new List<int>();

    // 正在合成中
    private bool mComposing;

    public HeroFragPanel()
    {
    }

    /// <summary>
    /// Both the on and off object of each toggle get the same handler, so clicking either state
    /// applies that filter again. The button fields must already be set by Awake.
    /// </summary>
    protected override void onInit()
    {
        UIEventListener.Get(btn_all_on).onClick = OnClickAll;
        UIEventListener.Get(btn_all_off).onClick = OnClickAll;
        UIEventListener.Get(btn_5_on).onClick = OnClick5;
        UIEventListener.Get(btn_5_off).onClick = OnClick5;
        UIEventListener.Get(btn_4_on).onClick = OnClick4;
        UIEventListener.Get(btn_4_off).onClick = OnClick4;
        UIEventListener.Get(btn_back).onClick = OnClickBack;
        mUiScrollPanel = scp_hero_frags.GetComponent<UIScrollPanel2>();
    }

    protected override void onDestroy()
    {
    }

    /// <summary>
    /// Clearing mComposing here stops a flag left from an earlier showing from swallowing the first
    /// item change.
    /// </summary>
    protected override void onShow(object param = null, System.Type childView = null)
    {
        HeroEvent.OnHeroComposed += OnHeroComposed;
        ItemEvent.itemChangedEvent += OnItemChanged;
        mComposing = false;
        mFilter = Filter.all;
        hideAllOnButton();
        btn_all_on.SetActive(true);
        btn_all_off.SetActive(false);
        filter();
        fillHeroFrags();
    }

    protected override void onHide(System.Type childView = null)
    {
        HeroEvent.OnHeroComposed -= OnHeroComposed;
        ItemEvent.itemChangedEvent -= OnItemChanged;
    }

    private void OnClickAll(GameObject go)
    {
        AudioMgr.Instance.PlayClickButton();
        hideAllOnButton();
        btn_all_on.SetActive(true);
        btn_all_off.SetActive(false);
        mFilter = Filter.all;
        filter();
        fillHeroFrags();
    }

    private void OnClick5(GameObject go)
    {
        AudioMgr.Instance.PlayClickButton();
        hideAllOnButton();
        btn_5_on.SetActive(true);
        btn_5_off.SetActive(false);
        mFilter = Filter.gold;
        filter();
        fillHeroFrags();
    }

    private void OnClick4(GameObject go)
    {
        AudioMgr.Instance.PlayClickButton();
        hideAllOnButton();
        btn_4_on.SetActive(true);
        btn_4_off.SetActive(false);
        mFilter = Filter.silver;
        filter();
        fillHeroFrags();
    }

    /// <summary>
    /// Puts every toggle into its off state; callers then switch exactly one pair to on.
    /// </summary>
    private void hideAllOnButton()
    {
        btn_all_on.SetActive(false);
        btn_5_on.SetActive(false);
        btn_4_on.SetActive(false);
        btn_all_off.SetActive(true);
        btn_5_off.SetActive(true);
        btn_4_off.SetActive(true);
    }

    private void OnClickBack(GameObject go)
    {
        AudioMgr.Instance.PlayClickButton();
        Hide();
    }

    /// <summary>
    /// Rebuilds the list from the full item config table: entries that are not hero fragments or
    /// have a count of zero or less are skipped, and the rest are kept or dropped by the quality of
    /// the hero their fragment maps to.
    /// </summary>
    private void filter()
    {
        mListHeroFragIds.Clear();
        List<cfg.ItemsCfg> list = cfg.ItemsCfg.GetAllList();
        foreach (cfg.ItemsCfg itemsCfg in list)
        {
            if (itemsCfg.type != (int)ItemsModel.ItemType.HERO_FRAG || ItemMgr.Instance.GetItemNum(itemsCfg.itemId) <= 0)
            {
                continue;
            }
            int heroTypeId = ItemMgr.Instance.GetHeroTypeIdFromHeroFragId(itemsCfg.itemId);
            cfg.HeroCfg heroCfg = cfg.HeroCfg.Get(heroTypeId);
            switch (mFilter)
            {
                case Filter.all:
                    mListHeroFragIds.Add(itemsCfg.itemId);
                    break;
                case Filter.gold:
                    if (heroCfg.quality == 4)
                    {
                        mListHeroFragIds.Add(itemsCfg.itemId);
                    }
                    break;
                case Filter.silver:
                    if (heroCfg.quality == 3)
                    {
                        mListHeroFragIds.Add(itemsCfg.itemId);
                    }
                    break;
            }
        }

        // Sorting runs after the list is complete, so the grid order depends only on counts and
        // config, not on table order.
        mListHeroFragIds.Sort(new HeroFragCompare());
    }

    /// <summary>
    /// Orders composable fragments before the rest, then higher quality first, then a larger
    /// owned/needed ratio first.
    /// </summary>
    class HeroFragCompare : IComparer<int>
    {
        public int Compare(int itemIdX, int itemIdY)
        {
            int amountX = ItemMgr.Instance.GetItemNum(itemIdX);
            int amountY = ItemMgr.Instance.GetItemNum(itemIdY);
            int heroTypeIdX = ItemMgr.Instance.GetHeroTypeIdFromHeroFragId(itemIdX);
            int heroTypeIdY = ItemMgr.Instance.GetHeroTypeIdFromHeroFragId(itemIdY);
            cfg.HeroCfg heroCfgX = cfg.HeroCfg.Get(heroTypeIdX);
            cfg.HeroCfg heroCfgY = cfg.HeroCfg.Get(heroTypeIdY);

            // Composable means the owned count has reached the hero's heroFragNeedAmount, the same
            // test fillHeroFragGrid uses for its buttons.
            bool isMadeX = amountX >= heroCfgX.heroFragNeedAmount;
            bool isMadeY = amountY >= heroCfgY.heroFragNeedAmount;
            // 已制作
            if (isMadeX && !isMadeY)
            {
                return -1;
            }
            if (!isMadeX && isMadeY)
            {
                return 1;
            }
            // 1.品质高的在前
            if (heroCfgX.quality != heroCfgY.quality)
            {
                // Y minus X puts higher quality first: X of quality 4 against Y of quality 3 gives
                // -1, so X sorts first.
                return heroCfgY.quality - heroCfgX.quality;
            }
            // 2.碎片量/所需碎片数大的在前
            return (int)(1000 * ((float)amountY / heroCfgY.heroFragNeedAmount - (float)amountX / heroCfgX.heroFragNeedAmount));
        }
    }

    /// <summary>
    /// Fills one grid from the item and hero configs. The count label reads "owned/needed", green
    /// once composable and red otherwise, and exactly one of the compose and drop-from buttons is
    /// shown.
    /// </summary>
    private void fillHeroFragGrid(GHeroFragGrid gHeroFragGrid, int itemId)
    {
        cfg.ItemsCfg itemCfg = cfg.ItemsCfg.Get(itemId);
        SetUISpriteName(gHeroFragGrid.m_item_icon, itemCfg.iconAtlas, itemCfg.iconSprite);
        SetUISpriteName(gHeroFragGrid.m_item_frame, ItemMgr.GetItemFrameSpriteName(itemId));
        SetLabelText(gHeroFragGrid.txt_item_name, itemCfg.name);
        int heroTypeId = ItemMgr.Instance.GetHeroTypeIdFromHeroFragId(itemId);
        cfg.HeroCfg heroCfg = cfg.HeroCfg.Get(heroTypeId);
        // 碎片数量
        int num = ItemMgr.Instance.GetItemNum(itemId);
        bool isMade = num >= heroCfg.heroFragNeedAmount;
        SetLabelText(gHeroFragGrid.txt_item_num, num + "/" + heroCfg.heroFragNeedAmount, isMade ? Color.green : Color.red);
        // 合成按钮
        gHeroFragGrid.btn_compose.SetActive(isMade);
        // 获取方式按钮
        gHeroFragGrid.btn_drop_from.SetActive(!isMade);
        // The composing effect stays off here and is turned on only by composeAnim.
        gHeroFragGrid.m_effect_composing.SetActive(false);
        // 事件
        UIEventListener.Get(gHeroFragGrid.btn_compose).onClick = OnClickCompose;
        UIEventListener.Get(gHeroFragGrid.btn_drop_from).onClick = OnClickDropFrom;
        UIEventListener.Get(gHeroFragGrid.m_icon).onClick = OnClickIcon;
        // The buttons carry the item id and the icon carries the hero type id for the click
        // handlers. The grid's own object also carries the hero type id, which composeAnim and
        // OnItemChanged compare to find the grid.
        UIContext.Attach(gHeroFragGrid.btn_compose, itemId);
        UIContext.Attach(gHeroFragGrid.btn_drop_from, itemId);
        UIContext.Attach(gHeroFragGrid.m_icon, heroTypeId);
        UIContext.Attach(gHeroFragGrid.gameObject, heroTypeId);
    }

    private void OnClickCompose(GameObject go)
    {
        AudioMgr.Instance.PlayClickButton();
        // Composing is refused while the owned hero count is at or above the cap.
        if (HeroMgr.Instance.HeroNum >= RoleMgr.Instance.HeroNumMax)
        {
            AlertBox.Show(TXT_EXCEED_HERO_MAX_NUM, new object[0]);
            return;
        }
        int heroFragId = UIContext.Get<int>(go);
        int heroTypeId = ItemMgr.Instance.GetHeroTypeIdFromHeroFragId(heroFragId);
        HeroMgr.Instance.ComposeHero(heroTypeId);
    }

    /// <summary>
    /// Opens DropFromPanel as a modal for this fragment item and passes this panel's type as its
    /// parent.
    /// </summary>
    private void OnClickDropFrom(GameObject go)
    {
        AudioMgr.Instance.PlayClickButton();
        int itemId = UIContext.Get<int>(go);
        DropFromContext context = new DropFromContext();
        context.IdType = DropFromContext.IDType.Item;
        context.id = itemId;
        context.parentPanelType = typeof(HeroFragPanel);
        ViewManager.GetInstance().ShowModalView<DropFromPanel>(-1, context);
    }

    /// <summary>
    /// Opens HeroInfoPanel for the hero type id attached to the clicked icon.
    /// </summary>
    private void OnClickIcon(GameObject go)
    {
        int heroTypeId = UIContext.Get<int>(go);
        AudioMgr.Instance.PlayClickButton();
        ViewManager.GetInstance().ShowView<HeroInfoPanel>(-1, new HeroInfo(heroTypeId), false);
    }

    /// <summary>
    /// An empty list clears the panel; otherwise the row count is the ceiling of count / 5: 11 ids
    /// give (11 - 1) / 5 + 1 = 3 rows and 10 ids give 9 / 5 + 1 = 2.
    /// </summary>
    private void fillHeroFrags()
    {
        if (mListHeroFragIds.Count == 0)
        {
            mUiScrollPanel.Clear();
        }
        else
        {
            int lineNum = (mListHeroFragIds.Count - 1) / LINE_CELL_NUM + 1;
            mUiScrollPanel.Reset(lineNum, FillFunc, null);
        }
    }

    /// <summary>
    /// Row callback for the scroll panel: slot i of row index shows list entry index * 5 + i. With
    /// 11 ids, row 2 shows entry 10 in slot 0 and hides slots 1 to 4. The loop runs over the cell's
    /// grid array, not over LINE_CELL_NUM.
    /// </summary>
    void FillFunc(GameObject cell, int index)
    {
        GHeroFragCell cellComponent = cell.GetComponent<GHeroFragCell>();
        for (int i = 0; i < cellComponent.m_hero_frag_grids.Length; i++)
        {
            int num = index * LINE_CELL_NUM + i;
            if (num >= mListHeroFragIds.Count)
            {
                cellComponent.m_hero_frag_grids[i].SetActive(false);
                continue;
            }
            cellComponent.m_hero_frag_grids[i].SetActive(true);
            fillHeroFragGrid(cellComponent.m_hero_frag_grids[i].GetComponent<GHeroFragGrid>(), mListHeroFragIds[num]);
        }
    }

    private void OnHeroComposed(int heroTypeId)
    {
        // Set before the coroutine starts, so the item change that the compose triggers is skipped
        // by OnItemChanged and composeAnim handles the refresh instead.
        mComposing = true;
        StartCoroutine(composeAnim(heroTypeId));
    }

    /// <summary>
    /// Finds the grid whose root object carries this hero type id, plays its composing effect for
    /// two seconds, then refreshes from the new fragment count and opens the compose result panel.
    /// </summary>
    IEnumerator composeAnim(int heroTypeId)
    {
        GHeroFragGrid gHeroFragGrid = null;
        mUiScrollPanel.UpdateAllCell((cell, index) => {
            GHeroFragCell cellComponent = cell.GetComponent<GHeroFragCell>();
            foreach (GameObject gameObject in cellComponent.m_hero_frag_grids)
            {
                int heroTypeId1 = UIContext.Get<int>(gameObject);
                if (heroTypeId1 == heroTypeId)
                {
                    gHeroFragGrid = gameObject.GetComponent<GHeroFragGrid>();
                    break;
                }
            }
        });
        // If no shown grid matches, the effect and the wait are skipped, but the refresh and the
        // result panel still happen.
        if (gHeroFragGrid != null)
        {
            Utils.ResetEffect(gHeroFragGrid.m_effect_composing);
            gHeroFragGrid.m_effect_composing.SetActive(true);
            // 等待播放完
            yield return new WaitForSeconds(2f);
            gHeroFragGrid.m_effect_composing.SetActive(false);
        }

        // 刷新
        cfg.HeroCfg heroCfg = cfg.HeroCfg.Get(heroTypeId);
        int itemId = heroCfg.heroFragId;
        int num = ItemMgr.Instance.GetItemNum(itemId);
        // A count of zero drops the id and rebuilds the rows so the remaining entries move up to
        // fill the gap.
        if (num == 0)
        {
            // 全部碎片都用掉了
            mListHeroFragIds.Remove(itemId);
            fillHeroFrags();
        }
        else
        {
            // 刷新合成按钮的状态
            if (gHeroFragGrid != null)
            {
                fillHeroFragGrid(gHeroFragGrid, itemId);
            }
        }

        // The result panel opens only after the refresh, so it appears over an up-to-date grid.
        ComposeContext context = new ComposeContext();
        context.type = ComposeContext.ComposeType.Hero;
        context.id = heroTypeId;
        ViewManager.GetInstance().ShowModalView<ComposeResultPanel>(-1, context);
        yield return null;
    }

    /// <summary>
    /// Handles item count changes while the panel is shown.
    /// </summary>
    private void OnItemChanged(int itemId, int amount)
    {
        cfg.ItemsCfg itemCfg = cfg.ItemsCfg.Get(itemId);
        // 不是英雄碎片
        if (itemCfg.type != (int)ItemsModel.ItemType.HERO_FRAG)
        {
            return;
        }
        // 合成中 → 不刷新
        if (mComposing)
        {
            mComposing = false;
            return;
        }
        int heroTypeId = ItemMgr.Instance.GetHeroTypeIdFromHeroFragId(itemId);
        cfg.HeroCfg heroCfg = cfg.HeroCfg.Get(heroTypeId);
        int num = ItemMgr.Instance.GetItemNum(itemId);
        // 可能是第一次收到碎片 or 碎片数量超过所需数量 → 从ScrollPanel移除or添加
        if (!mListHeroFragIds.Contains(itemId) || num > heroCfg.heroFragNeedAmount)
        {
            // 重新筛选碎片
            filter();
            fillHeroFrags();
        }
        else
        {
            // 刷新某项
            bool found = false;
            mUiScrollPanel.UpdateAllCell((cell, index) => {
                // Once one grid has been refilled, the found flag makes the callbacks for the
                // remaining cells return at once.
                if (found)
                {
                    return;
                }
                GHeroFragCell cellComponent = cell.GetComponent<GHeroFragCell>();
                foreach (GameObject gameObject in cellComponent.m_hero_frag_grids)
                {
                    int heroTypeId1 = UIContext.Get<int>(gameObject);
                    if (heroTypeId1 == heroTypeId)
                    {
                        GHeroFragGrid gHeroFragGrid = gameObject.GetComponent<GHeroFragGrid>();
                        fillHeroFragGrid(gHeroFragGrid, itemId);
                        found = true;
                        break;
                    }
                }
            });
        }
    }

    /// <summary>
    /// Finds the child objects by fixed hierarchy paths, so renaming or moving any of them in the
    /// prefab makes Find return null and the .gameObject access throws. It also makes sure m_cell
    /// carries GHeroFragCell, the component FillFunc reads, and then registers the view with
    /// ViewManager.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        btn_4_on = transform.Find("GameObject/Object/btn_4_on").gameObject;
        btn_5_on = transform.Find("GameObject/Object/btn_5_on").gameObject;
        btn_5_off = transform.Find("GameObject/Object/btn_5_off").gameObject;
        btn_all_on = transform.Find("GameObject/Object/btn_all_on").gameObject;
        btn_all_off = transform.Find("GameObject/Object/btn_all_off").gameObject;
        btn_4_off = transform.Find("GameObject/Object/btn_4_off").gameObject;
        scp_hero_frags = transform.Find("GameObject/scp_hero_frags").gameObject;
        m_cell = View.AddComponentIfNotExist<GHeroFragCell>(transform.Find("GameObject/scp_hero_frags/panel/m_cell").gameObject);
        btn_back = transform.Find("Sprite_BG_Bantou/btn_back").gameObject;
        ViewManager.GetInstance().addView(this);
    }

	/// <summary>
	/// These fields are assigned only in Awake.
	/// </summary>
	private GameObject btn_4_on;
	private GameObject btn_5_on;
	private GameObject btn_5_off;
	private GameObject btn_all_on;
	private GameObject btn_all_off;
	private GameObject btn_4_off;
	private GameObject scp_hero_frags;
	private GHeroFragCell m_cell;
	private GameObject btn_back;
}
