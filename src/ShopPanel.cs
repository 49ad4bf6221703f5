/*
 * Runs the shop view: two pages of cfg.ShopCfg entries, taken from ShopMgr's YuanBao and Food id
 * lists, are built into a scroll panel under a VIP progress header and a yuanbao balance. Clicking
 * a cell runs OnClickBuy, which checks limits and funds, stores the chosen id in itemId and opens
 * the confirm popup. OnClickOk then either opens the platform pay view for prepaid and
 * SHOP_MONTHY_CARD_TYPE entries or sends a CBuyItem message. Handlers subscribed in onShow and
 * removed in onHide refresh the balance, the VIP header and single cells afterwards.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using emperor.msg;
using cfg;
using shop.msg;

public class ShopPanel : View
{
    /// <summary>
    /// The values double as the int stored in index: YuanBao is 0 and Food is 1.
    /// </summary>
    public enum PageIndex
    {
        YuanBao,
        Food
    }

    const int yuanbaoIndex = 0;

    const int foodIndex = 1;

    const int FILL_TEXT_ID = 503; //抢购信息加载中...

    const int BUY_SUCC = 504;//成功购买

    const int BUY_CONFIRM = 505;//您确定要购买吗?

    const int YUAN_BAO_NOT_ENOUGH = 531;

    const int ITEM_EXCEED_LIMITATION = 806;//使用后 {0} 超出了上限

    const int FOOD_EXCEED_LIMITATION = 802;//行动力已经达到上限

    const int JUN_LING_EXCEED_LIMITATION = 829;//军令已经达到上限

    const int ITEM_BUY_TIME_EXCEED_LIMITATION = 513;//购买数量超出限制

    const int YUE_KA_DAYLEFT = 840;//月卡({0})

    const int CAN_NOT_BUY_YUEKA = 841;//距月卡到期天数大于{0}天时无法购买

    const int NOT_BUY_YUE_KA_YET = 842;//(尚未购买)

    //VIP信息
    const int VIP_HINT = 722;//等级不足  再充值{0}元成为VIP {1}

    const int TXT_91_CURRENCY = 543;//just for 91

    UIScrollPanel scollPanel;
    /// <summary>
    /// Holds the current page as an int PageIndex. It starts at 0 (YuanBao) and survives hiding, so
    /// a show without a parameter reopens the last page.
    /// </summary>
    int index;
    /// <summary>
    /// Holds the shop id picked by the last OnClickBuy, set before its checks run; OnClickOk reads
    /// it to decide what to buy.
    /// </summary>
    int itemId;
    /// <summary>
    /// True while the confirm popup is hidden or hiding. OK and Cancel ignore clicks until
    /// OnClickBuy opens the popup and clears the flag.
    /// </summary>
    bool mHindingConfirm;

    /// <summary>
    /// Maps shop ids to the cells of the page now shown, so a purchase result can update one cell
    /// without rebuilding the list.
    /// </summary>
    Dictionary<int, GShopItem> itemId2Cell = new Dictionary<int, GShopItem>();

    protected override void onInit()
    {
        layer = LAYER_SHOP_PANEL;
        mHideSceneOnShow = false;

        UIEventListener.Get(this.btn_ok).onClick = this.OnClickOk;
        UIEventListener.Get(this.btn_cancel).onClick = this.OnClickCancel;
        UIEventListener.Get(btn_info).onClick = OnClickInfo;
        UIEventListener.Get(btn_materialOff).onClick = OnClickFood;
        UIEventListener.Get(btn_yuanBaoOff).onClick = OnClickYuanBao;
        UIEventListener.Get(btn_back).onClick = OnClickBack;

        scollPanel = this.scp_shop.GetComponent<UIScrollPanel>();
        scollPanel.Clear();
    }

    protected override void onDestroy()
    {
    }

    protected override void onShow(object param = null, Type childView = null)
    {
        // onHide removes exactly this set of handlers, so each show subscribes once.
        ShopEvent.onSBuyItem += OnSBuyItem;
        ShopEvent.onClearItemBuyTime += OnClearItemBuyTime;
        SEmperorUpdateVipLevel.handler += OnSEmperoUpdateVipLevel;
        SEmperorUpdateTotalPay.handler += OnSEmperorUpdateTotalPay;
        SEmperorUpdateYuanbao.handler += OnUpdateYuanbao;

        Singleton<AudioMgr>.Instance.PlayUIAppear();
        m_confirm.SetActive(false);
        mHindingConfirm = true;
        SetYuanbao();
        //更新VIP基本信息
        SetVipBasicInfo();

        RefreshBuyLimit();

        // param must box a PageIndex or its underlying int. Any value other than Food selects
        // YuanBao, and null keeps the page from the previous show.
        if (param != null)
        {
            if ((PageIndex)param == PageIndex.Food)
            {
                index = (int)PageIndex.Food;
            }
            else
            {
                index = (int)PageIndex.YuanBao;
            }
        }

        LoadShopItems();
    }

    protected override void onHide(Type childView = null)
    {
        ShopEvent.onSBuyItem -= OnSBuyItem;
        ShopEvent.onClearItemBuyTime -= OnClearItemBuyTime;
        SEmperorUpdateVipLevel.handler -= OnSEmperoUpdateVipLevel;
        SEmperorUpdateTotalPay.handler -= OnSEmperorUpdateTotalPay;
        SEmperorUpdateYuanbao.handler -= OnUpdateYuanbao;
    }

    void OnUpdateYuanbao(SEmperorUpdateYuanbao msg)
    {
        SetYuanbao();
    }

    void SetYuanbao()
    {
        SetLabelText(txt_yuanbao, Singleton<RoleMgr>.Instance.Yuanbao.ToString());
    }

    void OnClickBack(GameObject go)
    {
        Hide();
    }

    void OnSEmperoUpdateVipLevel(SEmperorUpdateVipLevel msg)
    {
        SetVipBasicInfo();
    }

    void OnSEmperorUpdateTotalPay(SEmperorUpdateTotalPay msg)
    {
        SetVipBasicInfo();
    }

    void OnClickYuanBao(GameObject go)
    {
        PlayClick();
        // Clicking the page already shown only plays the click; the list is rebuilt only when the
        // page changes.
        if (index != (int)PageIndex.YuanBao)
        {
            index = (int)PageIndex.YuanBao;
            ResetScrollPanel();
            LoadShopItems();
        }
    }

    void OnClickFood(GameObject go)
    {
        PlayClick();
        if (index != (int)PageIndex.Food)
        {
            index = (int)PageIndex.Food;
            ResetScrollPanel();
            LoadShopItems();
        }
    }

    void ResetScrollPanel()
    {
        scollPanel.Clear();
        scollPanel.MoveTo(0);
    }

    void LoadShopItems()
    {
        ResetScrollPanel();
        LinkedList<int> items = null;
        // Besides choosing the id list, this toggles the four page buttons. The current page shows
        // its On button, and the other page shows its Off button, which is the one wired to switch
        // pages.
        if (index == (int)PageIndex.Food)
        {
            items = Singleton<ShopMgr>.Instance.GetFoodItems();
            btn_yuanBaoOff.SetActive(true);
            btn_yuanBaoOn.SetActive(false);
            btn_materialOff.SetActive(false);
            btn_materialOn.SetActive(true);
        }
        else
        {
            items = Singleton<ShopMgr>.Instance.GetYuanBaoItems();
            btn_yuanBaoOff.SetActive(false);
            btn_yuanBaoOn.SetActive(true);
            btn_materialOff.SetActive(true);
            btn_materialOn.SetActive(false);
        }
        FillItems(items);
    }

    void FillItems(LinkedList<int> items)
    {
        // A null or empty list returns before any cell is made, leaving the panel as LoadShopItems
        // cleared it.
        if (items == null || items.Count == 0)
        {
            return;
        }

        itemId2Cell.Clear();
        scollPanel.Clear();
        foreach (int itemId in items)
        {
            cfg.ShopCfg shopItem = cfg.ShopCfg.Get(itemId);

            GameObject go = scollPanel.MakeCell();
            scollPanel.AddCell(go);
            GShopItem cell = go.GetComponent<GShopItem>();
            SetLabelText(cell.txt_itemName, shopItem.name);
            int price = Singleton<ShopMgr>.Instance.GetItemPrice(itemId);
            SetLabelText(cell.txt_price, price.ToString());
            // A negative num is shown as the FILL_TEXT_ID string instead of a number.
            if (shopItem.num < 0)
            {
                SetLabelText(cell.txt_itemNum, Utils.GetString(FILL_TEXT_ID));
            }
            else
            {
                SetLabelText(cell.txt_itemNum, shopItem.num.ToString());
            }

            // Dictionary.Add throws if the same shop id appears twice in one list.
            itemId2Cell.Add(shopItem.id, cell);

            // Limited entries show what is left: a limit of 5 with 2 bought shows 3.
            if (shopItem.buyLimit > 0)
            {
                cell.m_limit.SetActive(true);
                SetLabelText(cell.txt_limit, (Singleton<ShopMgr>.Instance.GetItemBuyLimit(shopItem.id) - Singleton<ShopMgr>.Instance.GetItemBuyTime(shopItem.id)).ToString());
            }
            else
            {
                cell.m_limit.SetActive(false);

            }

            SetUISpriteName(cell.m_bigIcon, shopItem.bigIconAtlas, shopItem.bigIconSprite);
            SetUISpriteName(cell.m_smallIcon, shopItem.smallIconAtlas, shopItem.smallIconSprite);

            bool first = Singleton<ShopMgr>.Instance.IsFirstPay(itemId);
            cell.m_monthy_card.SetActive(false);
            cell.m_first.SetActive(false);
            // currency 1 entries show the money label, and OnClickBuy prices them with a ￥ sign.
            // Every other currency uses the yuanbao label and never shows the first-pay badge.
            if (shopItem.currency == 1)
            {
                cell.txt_rmbLabel.SetActive(true);
                cell.txt_yuanbaoLabel.SetActive(false);
                if (shopItem.type != GameLogic.SHOP_MONTHY_CARD_TYPE) //非月卡
                {
                    cell.m_first.SetActive(true);
                    cell.m_hint.SetActive(first);
                    if (first)
                    {
                        cell.txt_firstPayRate.SetActive(true);
                        // The first-pay extra is num times the rate minus one: with num 60 and a
                        // rate of 2 it shows 60.
                        SetLabelText(cell.txt_firstPayRate, (shopItem.num * (Consts.FIRST_CHARGE_RATE - 1)).ToString());
                    }
                    else
                    {
                        // Once the first pay is spent, a positive giveNum is shown as the standing
                        // extra with its icon; otherwise both are hidden.
                        if (shopItem.giveNum > 0)
                        {
                            cell.txt_firstPayRate.SetActive(true);
                            cell.m_IconExtra.SetActive(true);
                            SetLabelText(cell.txt_firstPayRate, shopItem.giveNum.ToString());
                        }
                        else
                        {
                            cell.txt_firstPayRate.SetActive(false);
                            cell.m_IconExtra.SetActive(false);
                        }
                    }
                }
                else
                {
                    cell.m_monthy_card.SetActive(true);
                    // A card with days left shows the count, and zero or less shows the not-bought
                    // text. txt_everyday shows giveNum in both cases.
                    int leftDay = ShopMgr.Instance.GetYueKaDayLeft(itemId);
                    if (leftDay > 0)
                    {
                        SetLabelText(cell.txt_dayleft, Utils.GetString(YUE_KA_DAYLEFT, leftDay));
                    }
                    else
                    {
                        SetLabelText(cell.txt_dayleft, Utils.GetString(NOT_BUY_YUE_KA_YET));
                    }
                    SetLabelText(cell.txt_everyday, shopItem.giveNum.ToString());
                }
            }
            else
            {
                cell.txt_rmbLabel.SetActive(false);
                cell.txt_yuanbaoLabel.SetActive(true);
                cell.m_first.SetActive(false);
            }

            // OnClickBuy, OnClearItemBuyTime and RefreshBuyLimit read this attached id back from
            // each cell.
            UIContext.Attach(go, itemId);
            UIEventListener.Get(go).onClick = this.OnClickBuy;
        }
        // ReRange runs once, after every cell has been added.
        scollPanel.ReRange();
    }

    /// <summary>
    /// The checks run in a fixed order, and the first one that fails shows its alert and returns.
    /// The order is: buy count against the limit, item count against its max, food against FoodMax,
    /// naili against MAX_NAILI, charging closed for prepaid or card entries, card days left, then
    /// the yuanbao balance for currency 0. Only when every check passes are the price fields filled
    /// and the confirm popup opened.
    /// </summary>
    void OnClickBuy(GameObject go)
    {
        PlayClick();
        itemId = UIContext.Get<int>(go);
        cfg.ShopCfg shopItem = cfg.ShopCfg.Get(itemId);

        // The limit blocks at equality: a limit of 3 with 3 already bought is refused.
        if (shopItem.buyLimit > 0 && Singleton<ShopMgr>.Instance.GetItemBuyTime(itemId) >= Singleton<ShopMgr>.Instance.GetItemBuyLimit(itemId))
        {
            AlertBox.Show(ITEM_BUY_TIME_EXCEED_LIMITATION);
            return;
        }

        if (shopItem.type == (int)eGoodsCategory.GOODS_CATEGORY_ITEM)
        {
            cfg.ItemsCfg items = cfg.ItemsCfg.Get(shopItem.itemId);
            // Only an item with a max above zero has its owned count checked.
            if (items.max > 0)
            {
                int itemNum = Singleton<ItemMgr>.Instance.GetItemNum(shopItem.itemId);
                if (itemNum >= items.max)
                {
                    AlertBox.Show(ITEM_EXCEED_LIMITATION, items.name);
                    return;
                }
            }
        }
        else if (shopItem.type == (int)eGoodsCategory.GOODS_CATEGORY_FOOD)
        {
            if (Singleton<RoleMgr>.Instance.Food >= Singleton<RoleMgr>.Instance.FoodMax)
            {
                AlertBox.Show(FOOD_EXCEED_LIMITATION);
                return;
            }
        }
        else if (shopItem.type == (int)eGoodsCategory.GOODS_CATEGORY_NAILI)
        {
            if (Singleton<RoleMgr>.Instance.Naili >= Consts.MAX_NAILI)
            {
                AlertBox.Show(JUN_LING_EXCEED_LIMITATION);
                return;
            }
        }

        if (!ShopMgr.Instance.CanCharge)
        {
            if (shopItem.type == GameLogic.SHOP_PREPAID_TYPE || shopItem.type == GameLogic.SHOP_MONTHY_CARD_TYPE)
            {
                AlertBox.Show(CHARGE_NOT_OPEN_TIP_ID);
                return;
            }
        }

        if (shopItem.type == GameLogic.SHOP_MONTHY_CARD_TYPE)
        {
            // A card can be bought only while its days left are at most BUY_YUEKA_DAY_AHEAD.
            if (ShopMgr.Instance.GetYueKaDayLeft(itemId) > Consts.BUY_YUEKA_DAY_AHEAD)
            {
                AlertBox.Show(Utils.GetString(CAN_NOT_BUY_YUEKA, Consts.BUY_YUEKA_DAY_AHEAD));
                return;
            }
        }

        if (shopItem.currency == 0)
        {
            int price = ShopMgr.Instance.GetItemPrice(itemId);
            int yuanBao = Singleton<RoleMgr>.Instance.Yuanbao;
            // When the balance is short, a message box opens whose callback switches to the
            // YuanBao page through goRecharge.
            if (price > yuanBao)
            {
                MessageBox.Show(Utils.GetString(YUAN_BAO_NOT_ENOUGH), goRecharge);
                return;
            }
            // A yuanbao price shows as a number beside its label. Other currencies show the price
            // in txt_rmbLabel with a ￥ prefix, and txt_price is hidden.
            txt_rmbLabel.SetActive(false);
            txt_yuanbaoLabel.SetActive(true);
            txt_price.SetActive(true);
            SetLabelText(txt_price, ShopMgr.Instance.GetItemPrice(itemId).ToString());

        }
        else
        {
            txt_rmbLabel.SetActive(true);
            txt_yuanbaoLabel.SetActive(false);
            txt_price.SetActive(false);
            SetLabelText(txt_rmbLabel, "￥ " + ShopMgr.Instance.GetItemPrice(itemId));
        }

        SetLabelText(m_hint, Utils.GetString(BUY_CONFIRM, shopItem.name));
        // Scale is reset before the show animation, and mHindingConfirm is cleared so that OK and
        // Cancel respond.
        m_confirm.transform.localScale = Vector3.one;
        mHindingConfirm = false;
        StartCoroutine(Utils.ShowPopupWindow(m_confirm));
    }

    private void goRecharge()
    {
        // OnClickYuanBao ignores its argument, so null works here. If the YuanBao page is already
        // shown, nothing reloads.
        OnClickYuanBao(null);
    }

    /// <summary>
    /// Runs for ShopEvent.onSBuyItem. Only cells on the page now shown are refreshed, and the list
    /// is not rebuilt.
    /// </summary>
    void OnSBuyItem(int itemId)
    {
        AlertBox.Show(BUY_SUCC);

        cfg.ShopCfg item = cfg.ShopCfg.Get(itemId);

        GShopItem cell = null;
        if (itemId2Cell.TryGetValue(itemId, out cell))
        {
            if (item.buyLimit > 0)
            {
                // For limited entries, the remaining count and both price labels are refreshed
                // from ShopMgr.
                SetLabelText(cell.txt_limit, (Singleton<ShopMgr>.Instance.GetItemBuyLimit(itemId) - Singleton<ShopMgr>.Instance.GetItemBuyTime(itemId)).ToString());
                SetLabelText(cell.txt_price, ShopMgr.Instance.GetItemPrice(itemId).ToString());
                SetLabelText(cell.txt_rmbLabel, (ShopMgr.Instance.GetItemPrice(itemId)).ToString());
            }

            if (item.currency == 1) //充值成功不需要重新刷新列表，直接更新对应条目
            {
                if (item.type != GameLogic.SHOP_MONTHY_CARD_TYPE) //非月卡
                {
                    // After a charge the first-pay hint is hidden, and the extra falls back to
                    // giveNum, as FillItems shows it once the first pay is spent.
                    if (item.giveNum > 0)
                    {
                        cell.txt_firstPayRate.SetActive(true);
                        cell.m_IconExtra.SetActive(true);
                        SetLabelText(cell.txt_firstPayRate, item.giveNum.ToString());
                    }
                    else
                    {
                        cell.txt_firstPayRate.SetActive(false);
                        cell.m_IconExtra.SetActive(false);
                    }
                    cell.m_hint.SetActive(false);
                }
                else //是月卡
                {
                    SetLabelText(cell.txt_dayleft, Utils.GetString(YUE_KA_DAYLEFT, ShopMgr.Instance.GetYueKaDayLeft(itemId)));
                }
            }
        }
    }

    void OnClickOk(GameObject go)
    {
        // The flag makes a double click send only one request.
        if (mHindingConfirm)
        {
            return;
        }
        PlayClick();

        cfg.ShopCfg item = cfg.ShopCfg.Get(itemId);

        // Prepaid and card entries go through PlatformMgr with the config price times 100 (a price
        // of 6 passes 600) and the current server id as text. Other entries send CBuyItem with
        // SBuyItem as the reply type.
        if (item.type == GameLogic.SHOP_PREPAID_TYPE || item.type == GameLogic.SHOP_MONTHY_CARD_TYPE)
        {
            //充值，调SDK的充值功能
            Singleton<PlatformMgr>.Instance.ShowPayView(item.name, item.price * 100, itemId, Singleton<ServerMgr>.Instance.GetCurrentServerId().ToString());
        }
        else
        {
            CBuyItem btnMsg = new CBuyItem();
            btnMsg.id = itemId;
            OnlineMgr.Ins.Send(btnMsg, typeof(SBuyItem));
        }

        // The popup closes right after the request, without waiting for any reply.
        m_confirm.transform.localScale = Vector3.one;
        mHindingConfirm = true;
        StartCoroutine(Utils.HidePopupWindow(m_confirm));

    }

    void OnClickCancel(GameObject go)
    {
        if (mHindingConfirm)
        {
            return;
        }
        PlayClick();
        m_confirm.transform.localScale = Vector3.one;
        mHindingConfirm = true;
        StartCoroutine(Utils.HidePopupWindow(m_confirm));
    }

    /// <summary>
    /// 清楚购买时间的回调
    /// </summary>
    void OnClearItemBuyTime()
    {
        // After buy counts are cleared, every limited cell shows its full limit and its config
        // price with no bought times subtracted. Cells without a config row are skipped.
        foreach (GameObject go in scollPanel.ListCell)
        {
            int itemId = UIContext.Get<int>(go);
            cfg.ShopCfg item = cfg.ShopCfg.Get(itemId);

            if (item != null && item.buyLimit > 0)
            {
                GShopItem cell = go.GetComponent<GShopItem>();
                cell.m_limit.SetActive(true);

                SetLabelText(cell.txt_limit, Singleton<ShopMgr>.Instance.GetItemBuyLimit(item.id).ToString());
                SetLabelText(cell.txt_price, item.price.ToString());
            }

        }
    }

    void RefreshBuyLimit()
    {
        // Updates the remaining counts on cells already in the panel, using the same
        // limit-minus-bought figure as FillItems.
        foreach (GameObject go in scollPanel.ListCell)
        {
            int itemId = UIContext.Get<int>(go);
            cfg.ShopCfg item = cfg.ShopCfg.Get(itemId);

            if (item != null && item.buyLimit > 0)
            {
                GShopItem cell = go.GetComponent<GShopItem>();
                cell.m_limit.SetActive(true);
                SetLabelText(cell.txt_limit, (Singleton<ShopMgr>.Instance.GetItemBuyLimit(itemId) - Singleton<ShopMgr>.Instance.GetItemBuyTime(itemId)).ToString());
            }
        }
    }

    void PlayClick()
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
    }

    void OnClickInfo(GameObject go)
    {
        PlayClick();
        ViewManager.GetInstance().ShowView<VipRightPanel>();
    }

    void SetVipBasicInfo()
    {
        int nowVipLevel = Singleton<RoleMgr>.Instance.VipLevel;  	               //玩家当前的VIP等级
        int chargeProgress = Singleton<RoleMgr>.Instance.GetVipChargeProgress();   //累计充值的进度

        SetVipIcon();                                           //设置VIP图标

        // The next level's config drives the header. With 80 charged and a next level costing 100,
        // the bar is 80 of 100, the label reads 80/100 and the hint asks for 20 more.
        int nextVipLevel = nowVipLevel + 1;
        VipCfg nextVipCfg = VipCfg.Get(nextVipLevel);
        if (nextVipCfg != null)
        {
            View.SetProgressBar(pgsb_exp, chargeProgress, nextVipCfg.money);
            View.SetLabelText(txt_money, (string.Empty + chargeProgress + "/" + nextVipCfg.money));
            View.SetLabelText(txt_hint, Utils.GetString(VIP_HINT, nextVipCfg.money - chargeProgress, nextVipCfg.id));
        }
        else //已达到最大VIP等级
        {
            // No config for the next level means the top level: the bar is full, the label uses
            // the current level's money and the hint is blank.
            View.SetProgressBar(pgsb_exp, 1f);

            VipCfg nowVipCfg = VipCfg.Get(nowVipLevel);
            View.SetLabelText(txt_money, (string.Empty + chargeProgress + "/" + nowVipCfg.money));
            View.SetLabelText(txt_hint, string.Empty);
        }
    }

    void SetVipIcon()
    {
        // Needs a VipCfg row for the player's current level.
        VipCfg vip = VipCfg.Get(Singleton<RoleMgr>.Instance.VipLevel);
        SetUISpriteName(m_vipIcon, vip.iconAtlas, vip.iconSprite);
    }

    //用到的Components
    UnityEngine.GameObject btn_back;
    UnityEngine.GameObject m_confirm;
    UnityEngine.GameObject btn_ok;
    UnityEngine.GameObject btn_cancel;
    UnityEngine.GameObject m_hint;
    UnityEngine.GameObject m_price;
    UnityEngine.GameObject txt_yuanbaoLabel;
    UnityEngine.GameObject txt_price;
    UnityEngine.GameObject txt_rmbLabel;
    UnityEngine.GameObject m_confirmMask;
    UnityEngine.GameObject btn_yuanBaoOff;
    UnityEngine.GameObject btn_yuanBaoOn;
    UnityEngine.GameObject btn_materialOff;
    UnityEngine.GameObject btn_materialOn;
    UnityEngine.GameObject txt_yuanbao;
    UnityEngine.GameObject scp_shop;
    GShopItem m_cell;
    UnityEngine.GameObject btn_info;
    UnityEngine.GameObject txt_hint;
    UnityEngine.GameObject m_vipIcon;
    UnityEngine.GameObject pgsb_exp;
    UnityEngine.GameObject txt_money;

    readonly int CHARGE_NOT_OPEN_TIP_ID = 838;//充值未开放，敬请期待

    /// <summary>
    /// Resolves every control by its path under this view and registers the view with ViewManager.
    /// onInit and the handlers use these fields. If a path is missing from the hierarchy, Find
    /// returns null and the .gameObject access throws.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        this.btn_back = base.transform.Find("btn_back").gameObject;
        this.m_confirm = base.transform.Find("confirm/m_confirm").gameObject;
        this.btn_ok = base.transform.Find("confirm/m_confirm/btn_ok").gameObject;
        this.btn_cancel = base.transform.Find("confirm/m_confirm/btn_cancel").gameObject;
        this.m_hint = base.transform.Find("confirm/m_confirm/m_hint").gameObject;
        this.m_price = base.transform.Find("confirm/m_confirm/m_price").gameObject;
        this.txt_yuanbaoLabel = base.transform.Find("confirm/m_confirm/m_price/txt_yuanbaoLabel").gameObject;
        this.txt_price = base.transform.Find("confirm/m_confirm/m_price/txt_price").gameObject;
        this.txt_rmbLabel = base.transform.Find("confirm/m_confirm/m_price/txt_rmbLabel").gameObject;
        this.m_confirmMask = base.transform.Find("confirm/m_confirmMask").gameObject;
        this.btn_yuanBaoOff = base.transform.Find("GameObject/btn_yuanBaoOff").gameObject;
        this.btn_yuanBaoOn = base.transform.Find("GameObject/btn_yuanBaoOn").gameObject;
        this.btn_materialOff = base.transform.Find("GameObject/btn_materialOff").gameObject;
        this.btn_materialOn = base.transform.Find("GameObject/btn_materialOn").gameObject;
        this.txt_yuanbao = base.transform.Find("baoshi/txt_yuanbao").gameObject;
        this.scp_shop = base.transform.Find("main_shop/scp_shop").gameObject;
        this.m_cell = View.AddComponentIfNotExist<GShopItem>(base.transform.Find("main_shop/scp_shop/panel/m_cell").gameObject);
        this.btn_info = base.transform.Find("vip/btn_info").gameObject;
        this.txt_hint = base.transform.Find("vip/txt_hint").gameObject;
        this.m_vipIcon = base.transform.Find("vip/VIP_lv/m_vipIcon").gameObject;
        this.pgsb_exp = base.transform.Find("vip/VIP_lv/pgsb_exp").gameObject;
        this.txt_money = base.transform.Find("vip/VIP_lv/pgsb_exp/txt_money").gameObject;

        ViewManager.GetInstance().addView(this);
    }
}
