/*
 * Shows one exchange grid per entry of ExchangeMgr.ListExchangeInfo. Each grid is priced from
 * item, hero or equipment config, and the price turns red when the role's matching total is too
 * low. While the panel is visible it listens to exchange and currency events and repaints the
 * grids when they fire, and onHide removes those same handlers. Each grid's GameObject carries its
 * list index through UIContext. A click copies that index onto the confirm popup's OK button, and
 * OnClickExchange reads it back, checks the cost and calls ExchangeMgr.Exchange; the OnExchanged
 * event then closes the popup, repaints that grid and opens a reward panel.
 */
using System;
using System.Collections;
using UnityEngine;

public class ExchangePanel : View
{
    /// <summary>
    /// Text ids passed to AlertBox.Show: one for each of the three shortage cases, one for the list
    /// refresh notice and one for a sold-out grid.
    /// </summary>
    private const int TXT_NO_ENOUGH_HUNLI = 821;
    private const int TXT_NO_ENOUGH_MONEY = 859;
    private const int TXT_NO_ENOUGH_YUANBAO = 860;
    private const int TXT_REFRESHED = 823;
    private const int TXT_SELL_OUT = 539;

    /// <summary>
    /// Set while the confirm popup's hide coroutine runs, so repeated cancel or mask clicks start
    /// only one hide. It is cleared when the panel shows or when a grid opens the popup.
    /// </summary>
    bool mHidingComform = false;

    GameObject btn_back;
    GExchangeComfirm m_confirm;
    GameObject m_mask;
    /// <summary>
    /// Grid objects taken from the UIGameObjectList on m_exchange_grids. Slot i displays
    /// ListExchangeInfo[i], so every list entry needs a slot at the same position.
    /// </summary>
    GameObject[] m_exchange_grids;
    GameObject m_exchange_gridsObj;

    GExchangeGrid grp_exchange_grid1;
    GExchangeGrid grp_exchange_grid2;
    GExchangeGrid grp_exchange_grid5;
    GExchangeGrid grp_exchange_grid3;
    GExchangeGrid grp_exchange_grid4;
    GExchangeGrid grp_exchange_grid6;
    GExchangeGrid grp_exchange_grid7;
    GExchangeGrid grp_exchange_grid8;
    GameObject btn_refresh;
    GameObject txt_hint;

    /// <summary>
    /// Wires the buttons using fields found in Awake. The mask behind the popup closes it through
    /// the same handler as the cancel button.
    /// </summary>
    protected override void onInit()
    {
        UIEventListener.Get(btn_back).onClick = OnClickBack;
        UIEventListener.Get(btn_refresh).onClick = OnClickRefresh;
        UIEventListener.Get(m_confirm.btn_ok).onClick = OnClickExchange;
        UIEventListener.Get(m_confirm.btn_cancel).onClick = OnClickCancel;
        UIEventListener.Get(m_mask).onClick = OnClickCancel;
    }

    protected override void onDestroy()
    {
    }

    protected override void onShow(object param = null, Type childView = null)
    {
        if (FunctionActivateEvent.OnOpenExchange != null)
        {
            FunctionActivateEvent.OnOpenExchange();
        }

        // These handlers are added on every show and removed in onHide. Without that pairing, a
        // second show would run each handler twice per event.
        ExchangeEvent.OnItemInfoChanged += OnItemInfoChanged;
        ExchangeEvent.OnExchanged += OnExchanged;
        RoleEvent.hunliChanged += OnHunliChanged;
        RoleEvent.yuanbaoChanged += OnYuanbaoChanged;
        RoleEvent.moneyChanged += OnMoneyChanged;

        // Starts with the popup hidden. OnHunliChanged is called directly; it ignores its argument
        // and repaints every grid against the current totals.
        m_confirm.gameObject.SetActive(false);
        OnHunliChanged(Singleton<RoleMgr>.Instance.Hunli);
        fillExchangeGrids();
        mHidingComform = false;

        // Browse runs only while ExchangeMgr reports the list as not yet browsed.
        if (!Singleton<ExchangeMgr>.Instance.IsBrowsed)
        {
            Singleton<ExchangeMgr>.Instance.Browse();
        }

        // Ensures a UIWidget exists so TweenAlphaEx has an alpha to drive. With the argument order
        // used in refreshAnim, this call takes alpha to 1 at once, which restores the container if
        // onHide stopped a refresh fade part way.
        Utils.AddComponentIfNotExist<UIWidget>(m_exchange_gridsObj);
        TweenAlphaEx.Begin(m_exchange_gridsObj, 0, 1, 1);
    }

    protected override void onHide(Type childView = null)
    {
        ExchangeEvent.OnItemInfoChanged -= OnItemInfoChanged;
        ExchangeEvent.OnExchanged -= OnExchanged;
        RoleEvent.hunliChanged -= OnHunliChanged;
        RoleEvent.yuanbaoChanged -= OnYuanbaoChanged;
        RoleEvent.moneyChanged -= OnMoneyChanged;

        // Stops any refresh fade or popup show/hide coroutine still running, so none of them keeps
        // changing the grids or popup after hiding.
        StopAllCoroutines();
    }

    /// <summary>
    /// Runs when the exchange list changes. It shows the refresh notice, calls Browse if
    /// ExchangeMgr reports the list as not yet browsed, and repaints the grids behind a short fade.
    /// </summary>
    private void OnItemInfoChanged()
    {
        AlertBox.Show(TXT_REFRESHED);
        if (!Singleton<ExchangeMgr>.Instance.IsBrowsed)
        {
            Singleton<ExchangeMgr>.Instance.Browse();
        }

        StartCoroutine(refreshAnim());
    }

    /// <summary>
    /// Fades the grid container from 1 to 0 over 0.2 s and refills it while it is invisible. It
    /// then fades back from 0 to 1 over another 0.2 s, about 0.4 s in all.
    /// </summary>
    IEnumerator refreshAnim()
    {
        Utils.AddComponentIfNotExist<UIWidget>(m_exchange_gridsObj);
        TweenAlphaEx.Begin(m_exchange_gridsObj, 0.2f, 1, 0);
        yield return new WaitForSeconds(0.2f);
        fillExchangeGrids();
        TweenAlphaEx.Begin(m_exchange_gridsObj, 0.2f, 0, 1);
        yield return new WaitForSeconds(0.2f);
    }

    /// <summary>
    /// All three currency handlers ignore the new value and repaint every grid, because each grid's
    /// price colour depends on the current Hunli, Money and Yuanbao totals.
    /// </summary>
    private void OnHunliChanged(int hunli)
    {
        fillExchangeGrids();
    }

    private void OnYuanbaoChanged(int yuanbao)
    {
        fillExchangeGrids();
    }

    private void OnMoneyChanged(long money)
    {
        fillExchangeGrids();
    }

    /// <summary>
    /// Handles a finished exchange for list entry index. It closes the popup and repaints only the
    /// grid whose attached index matches; that grid shows sold out if ExchangeMgr now reports the
    /// entry exchanged. It then opens the reward panel.
    /// </summary>
    private void OnExchanged(int index)
    {
        m_confirm.gameObject.SetActive(false);

        foreach (GameObject exchangeObj in m_exchange_grids)
        {
            int grid_index = UIContext.Get<int>(exchangeObj);
            if (grid_index == index)
            {
                GExchangeGrid gHeroFragExchangeGrid = exchangeObj.GetComponent<GExchangeGrid>();
                fillExchangeGrid(gHeroFragExchangeGrid, index);

                break;
            }
        }

        activity.msg.ExchangeInfo info = Singleton<ExchangeMgr>.Instance.ListExchangeInfo[index];
        // The reward holds one entry, info.id mapped to info.num, in the collection matching
        // info.type: 0 items, 1 heroes, 2 equipment. Any other type leaves the reward empty.
        packages.msg.DropDetail reward = new packages.msg.DropDetail();
        switch (info.type)
        {
            case 0:
                reward.dropItems[info.id] = info.num;
                break;
            case 1:
                reward.dropHeroes[info.id] = info.num;
                break;
            case 2:
                reward.dropEquips[info.id] = info.num;
                break;
        }

        GeneralRewardPanel.RewardContext context = new GeneralRewardPanel.RewardContext();
        context.dropDetail = reward;
        ViewManager.GetInstance().ShowView<GeneralRewardPanel>(-1, context);
    }

    /// <summary>
    /// Paints one grid from ListExchangeInfo[index] and attaches index to its GameObject for the
    /// click handlers. Items cost num times the unit price (num 5 at unit price 20 gives 100).
    /// Heroes and equipment use the config price alone, while num is still shown as the amount.
    /// </summary>
    private void fillExchangeGrid(GExchangeGrid gHeroFragExchangeGrid, int index)
    {
        activity.msg.ExchangeInfo info = Singleton<ExchangeMgr>.Instance.ListExchangeInfo[index];
        int num = info.num;
        bool isExchanged = Singleton<ExchangeMgr>.Instance.IsExchanged(index);
        gHeroFragExchangeGrid.m_sold_out.SetActive(isExchanged);

        View.SetLabelText(gHeroFragExchangeGrid.txt_item_amount, num.ToString());
        // The first grid painted captures the price label's original colour. Later repaints use
        // that colour in place of red once the price becomes affordable.
        if (mInitPriceColor == Color.white)
        {
            mInitPriceColor = gHeroFragExchangeGrid.txt_price.GetComponent<UILabel>().color;
        }
        
        int price = 0;
        int priceType = -1;
        switch (info.type)
        {
            case 0:
                cfg.ItemsCfg itemCfg = cfg.ItemsCfg.Get(info.id);
                price = num * itemCfg.price;
                priceType = itemCfg.priceType;

                View.SetUISpriteName(gHeroFragExchangeGrid.m_item_icon, itemCfg.iconAtlas, itemCfg.iconSprite);
                View.SetUISpriteName(gHeroFragExchangeGrid.m_item_frame, ItemMgr.GetItemFrameSpriteName(info.id));
                View.SetLabelText(gHeroFragExchangeGrid.txt_item_name, itemCfg.name);

                // An empty sprite name from GetFragAtlasSprite hides the fragment overlay;
                // otherwise the overlay shows that sprite.
                string fragName = ItemMgr.GetFragAtlasSprite(itemCfg.type);
                gHeroFragExchangeGrid.m_frag_mask.SetActive(fragName.Length > 0);
                View.SetUISpriteName(gHeroFragExchangeGrid.m_frag_mask, fragName);

                break;
            case 1:
                cfg.HeroCfg heroCfg = cfg.HeroCfg.Get(info.id);
                price = heroCfg.price;
                priceType = heroCfg.priceType;
                cfg.HeroModelCfg modelCfg = cfg.HeroModelCfg.Get(heroCfg.modelId);

                View.SetUISpriteName(gHeroFragExchangeGrid.m_item_icon, modelCfg.headAtlas, modelCfg.headSprite);
                View.SetUISpriteName(gHeroFragExchangeGrid.m_item_frame, HeroMgr.GetHeadFrameName(heroCfg.quality));
                View.SetLabelText(gHeroFragExchangeGrid.txt_item_name, heroCfg.name);
                gHeroFragExchangeGrid.m_frag_mask.SetActive(false);
                break;
            case 2:
                cfg.EquipmentCfg equipCfg = cfg.EquipmentCfg.Get(info.id);
                price = equipCfg.price;
                priceType = equipCfg.priceType;

                View.SetUISpriteName(gHeroFragExchangeGrid.m_item_icon, equipCfg.atlas, equipCfg.picPath);
                View.SetUISpriteName(gHeroFragExchangeGrid.m_item_frame, EquipmentMgr.GetEquipFrameAtlasSprite(equipCfg.quality));
                View.SetLabelText(gHeroFragExchangeGrid.txt_item_name, equipCfg.name);

                gHeroFragExchangeGrid.m_frag_mask.SetActive(false);
                break;
        }

        string priceIcon = string.Empty;

        // priceType 1 compares with Hunli, 0 with Money and 2 with Yuanbao, and a price above the
        // total turns red. A price of 100 is red against a total of 80 and not against 100. Any
        // other priceType leaves the label untouched and uses an empty icon name.
        switch (priceType)
        {
            case 1:
                priceIcon = cfg.Consts.ICON_SMALL_HUNLI;
                View.SetLabelText(gHeroFragExchangeGrid.txt_price, price.ToString(), ((price > Singleton<RoleMgr>.Instance.Hunli) ? Color.red : mInitPriceColor));
                break;
            case 0:
                priceIcon = cfg.Consts.ICON_SMALL_GOLD;
                View.SetLabelText(gHeroFragExchangeGrid.txt_price, price.ToString(), ((price > Singleton<RoleMgr>.Instance.Money) ? Color.red : mInitPriceColor));
                break;
            case 2:
                priceIcon = cfg.Consts.ICON_SMALL_GEM;
                View.SetLabelText(gHeroFragExchangeGrid.txt_price, price.ToString(), ((price > Singleton<RoleMgr>.Instance.Yuanbao) ? Color.red : mInitPriceColor));
                break;
        }

        View.SetUISpriteName(gHeroFragExchangeGrid.m_currency_icon, priceIcon);

        // Sold-out grids get a handler that only shows a notice, so they never open the popup. The
        // handler is reassigned on every repaint because the exchanged state can change between
        // repaints.
        if (isExchanged)
        {
            UIEventListener.Get(gHeroFragExchangeGrid.gameObject).onClick = OnClickSoldGrid;
        }
        else
        {
            UIEventListener.Get(gHeroFragExchangeGrid.gameObject).onClick = OnClickGrid;
        }

        UIContext.Attach(gHeroFragExchangeGrid.gameObject, index);
    }

    /// <summary>
    /// Fills slots 0 to Count-1 and hides the rest. With 6 entries and 8 grids, slots 6 and 7 are
    /// hidden.
    /// </summary>
    private void fillExchangeGrids()
    {
        int i = 0;
        for (; i < Singleton<ExchangeMgr>.Instance.ListExchangeInfo.Count; i++)
        {
            m_exchange_grids[i].SetActive(true);
            GExchangeGrid gHeroFragExchangeGrid = m_exchange_grids[i].GetComponent<GExchangeGrid>();

            fillExchangeGrid(gHeroFragExchangeGrid, i);
        }

        for (int j = i; j < m_exchange_grids.Length; ++j)
        {
            m_exchange_grids[j].SetActive(false);
        }
    }

    /// <summary>
    /// Reads the index attached by fillExchangeGrid and moves it onto the OK button, which is how
    /// OnClickExchange knows which entry was confirmed.
    /// </summary>
    private void OnClickGrid(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        int index = UIContext.Get<int>(go);
        UIContext.Attach(m_confirm.btn_ok, index);

        fillComfirmInfo(index);
        m_confirm.gameObject.transform.localScale = Vector3.one;
        StartCoroutine(Utils.ShowPopupWindow(m_confirm.gameObject));
        // Clearing the flag lets a later cancel hide this newly shown popup.
        mHidingComform = false;
    }

    private void OnClickSoldGrid(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        AlertBox.Show(TXT_SELL_OUT);
    }

    /// <summary>
    /// Uses the same pricing and colour rules as fillExchangeGrid, for the popup. It also shows how
    /// many the role already owns: items counted by id, heroes by model id, equipment by config id.
    /// </summary>
    private void fillComfirmInfo(int index)
    {
        activity.msg.ExchangeInfo info = Singleton<ExchangeMgr>.Instance.ListExchangeInfo[index];
        int num = info.num;

        int price = 0;
        int priceType = -1;
        switch (info.type)
        {
            case 0:
                cfg.ItemsCfg itemCfg = cfg.ItemsCfg.Get(info.id);
                price = num * itemCfg.price;
                priceType = itemCfg.priceType;

                View.SetLabelText(m_confirm.txt_item_name, itemCfg.name);
                int itemNum = Singleton<ItemMgr>.Instance.GetItemNum(info.id);
                View.SetLabelText(m_confirm.txt_own_amount, itemNum.ToString());
                View.SetUISpriteName(m_confirm.m_item_icon, itemCfg.iconAtlas, itemCfg.iconSprite);
                View.SetUISpriteName(m_confirm.m_item_frame, ItemMgr.GetItemFrameSpriteName(info.id));
                View.SetLabelText(m_confirm.txt_item_des, itemCfg.description);

                string fragName = ItemMgr.GetFragAtlasSprite(itemCfg.type);
                if (fragName.Length > 0)
                {
                    m_confirm.m_frag_mask.SetActive(true);
                    View.SetUISpriteName(m_confirm.m_frag_mask, fragName);
                }
                else
                {
                    m_confirm.m_frag_mask.SetActive(false);
                }


                break;
            case 1:
                cfg.HeroCfg heroCfg = cfg.HeroCfg.Get(info.id);
                price = heroCfg.price;
                priceType = heroCfg.priceType;
                cfg.HeroModelCfg modelCfg = cfg.HeroModelCfg.Get(heroCfg.modelId);

                View.SetLabelText(m_confirm.txt_own_amount, Singleton<HeroMgr>.Instance.GetHeroNumByTypeId(modelCfg.id).ToString());
                View.SetUISpriteName(m_confirm.m_item_icon, modelCfg.headAtlas, modelCfg.headSprite);
                View.SetUISpriteName(m_confirm.m_item_frame, HeroMgr.GetHeadFrameName(heroCfg.quality));
                View.SetLabelText(m_confirm.txt_item_name, heroCfg.name);
                View.SetLabelText(m_confirm.txt_item_des, heroCfg.desc);

                m_confirm.m_frag_mask.SetActive(false);
                break;
            case 2:
                cfg.EquipmentCfg equipCfg = cfg.EquipmentCfg.Get(info.id);
                price = equipCfg.price;
                priceType = equipCfg.priceType;

                View.SetLabelText(m_confirm.txt_own_amount, Singleton<EquipmentMgr>.Instance.GetEquipNumByTypeId(equipCfg.id).ToString());
                View.SetUISpriteName(m_confirm.m_item_icon, equipCfg.atlas, equipCfg.picPath);
                View.SetUISpriteName(m_confirm.m_item_frame, EquipmentMgr.GetEquipFrameAtlasSprite(equipCfg.quality));
                View.SetLabelText(m_confirm.txt_item_name, equipCfg.name);
                View.SetLabelText(m_confirm.txt_item_des, equipCfg.desc);

                m_confirm.m_frag_mask.SetActive(false);
                break;
        }

        string priceIcon = string.Empty;

        switch (priceType)
        {
            case 1:
                priceIcon = cfg.Consts.ICON_SMALL_HUNLI;
                View.SetLabelText(m_confirm.txt_price, price.ToString(), ((price > Singleton<RoleMgr>.Instance.Hunli) ? Color.red : mInitPriceColor));
                break;
            case 0:
                priceIcon = cfg.Consts.ICON_SMALL_GOLD;
                View.SetLabelText(m_confirm.txt_price, price.ToString(), ((price > Singleton<RoleMgr>.Instance.Money) ? Color.red : mInitPriceColor));
                break;
            case 2:
                priceIcon = cfg.Consts.ICON_SMALL_GEM;
                View.SetLabelText(m_confirm.txt_price, price.ToString(), ((price > Singleton<RoleMgr>.Instance.Yuanbao) ? Color.red : mInitPriceColor));
                break;
        }

        View.SetUISpriteName(m_confirm.m_currency_icon, priceIcon);
        View.SetLabelText(m_confirm.txt_item_amount, num.ToString());
    }

    /// <summary>
    /// Recomputes the cost the same way as fillComfirmInfo and stops with a shortage notice if the
    /// matching total is too low. An affordable price, or a priceType outside 0 to 2, reaches
    /// ExchangeMgr.Exchange; the popup stays open until OnExchanged closes it.
    /// </summary>
    private void OnClickExchange(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        int index = UIContext.Get<int>(go);

        int costPrice = 0;
        int priceType = -1;
        activity.msg.ExchangeInfo info = Singleton<ExchangeMgr>.Instance.ListExchangeInfo[index];

        switch (info.type)
        {
            case 0:
                cfg.ItemsCfg itemCfg = cfg.ItemsCfg.Get(info.id);
                costPrice = itemCfg.price * info.num;
                priceType = itemCfg.priceType;
                break;
            case 1:
                cfg.HeroCfg heroCfg = cfg.HeroCfg.Get(info.id);
                costPrice = heroCfg.price;
                priceType = heroCfg.priceType;
                break;
            case 2:
                cfg.EquipmentCfg equipCfg = cfg.EquipmentCfg.Get(info.id);
                costPrice = equipCfg.price;
                priceType = equipCfg.priceType;
                break;
        }

        if (priceType == 1)
        {
            if (costPrice > Singleton<RoleMgr>.Instance.Hunli)
            {
                AlertBox.Show(TXT_NO_ENOUGH_HUNLI);
                return;
            }
        }
        else if (priceType == 0)
        {
            if (costPrice > Singleton<RoleMgr>.Instance.Money)
            {
                AlertBox.Show(TXT_NO_ENOUGH_MONEY);
                return;
            }
        }
        else if (priceType == 2)
        {
            if (costPrice > Singleton<RoleMgr>.Instance.Yuanbao)
            {
                AlertBox.Show(TXT_NO_ENOUGH_YUANBAO);
                return;
            }
        }

        Singleton<ExchangeMgr>.Instance.Exchange(index);
    }

    /// <summary>
    /// Ignored while a hide is in progress. The flag is not cleared here; it stays set until onShow
    /// or the next grid click.
    /// </summary>
    private void OnClickCancel(GameObject go)
    {
        if (mHidingComform)
        {
            return;
        }

        Singleton<AudioMgr>.Instance.PlayClickButton();
        mHidingComform = true;

        m_confirm.gameObject.transform.localScale = Vector3.one;
        StartCoroutine(Utils.HidePopupWindow(m_confirm.gameObject));
    }

    private void OnClickBack(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        Hide();
    }

    private void OnClickRefresh(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        Utils.RefreshExchange();
    }

    /// <summary>
    /// Starts as white, which fillExchangeGrid treats as "not yet captured".
    /// </summary>
    Color mInitPriceColor = Color.white;

    /// <summary>
    /// Finds every child by a fixed path; if a path is missing, Find returns null and the following
    /// .gameObject throws. Each named grid gets a GExchangeGrid component if it lacks one, and the
    /// panel then registers itself with ViewManager.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        btn_back = transform.Find("btn_back").gameObject;
        m_confirm = View.AddComponentIfNotExist<GExchangeComfirm>(transform.Find("comfirm/m_confirm").gameObject);
        m_mask = transform.Find("comfirm/m_mask").gameObject;
        m_exchange_grids = transform.Find("m_exchange_grids").gameObject.GetComponent<UIGameObjectList>().objects;
        m_exchange_gridsObj = transform.Find("m_exchange_grids").gameObject;

        grp_exchange_grid1 = View.AddComponentIfNotExist<GExchangeGrid>(transform.Find("m_exchange_grids/grp_exchange_grid1").gameObject);
        grp_exchange_grid2 = View.AddComponentIfNotExist<GExchangeGrid>(transform.Find("m_exchange_grids/grp_exchange_grid2").gameObject);
        grp_exchange_grid5 = View.AddComponentIfNotExist<GExchangeGrid>(transform.Find("m_exchange_grids/grp_exchange_grid5").gameObject);
        grp_exchange_grid3 = View.AddComponentIfNotExist<GExchangeGrid>(transform.Find("m_exchange_grids/grp_exchange_grid3").gameObject);
        grp_exchange_grid4 = View.AddComponentIfNotExist<GExchangeGrid>(transform.Find("m_exchange_grids/grp_exchange_grid4").gameObject);
        grp_exchange_grid6 = View.AddComponentIfNotExist<GExchangeGrid>(transform.Find("m_exchange_grids/grp_exchange_grid6").gameObject);
        grp_exchange_grid7 = View.AddComponentIfNotExist<GExchangeGrid>(transform.Find("m_exchange_grids/grp_exchange_grid7").gameObject);
        grp_exchange_grid8 = View.AddComponentIfNotExist<GExchangeGrid>(transform.Find("m_exchange_grids/grp_exchange_grid8").gameObject);
        btn_refresh = transform.Find("refresh/btn_refresh").gameObject;
        txt_hint = transform.Find("txt_hint").gameObject;

        ViewManager.GetInstance().addView(this);
    }
}
