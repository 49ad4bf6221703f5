/*
 * Shows one equipment item's stats and what it costs to rank up, and sends the upgrade request.
 * onShow takes the equip id, subscribes to EquipmentEvent.OnEquipUpgrade, and fills four areas in
 * a fixed order: equipment info, item count, money cost, exp bar. fillUpgradeCost and
 * fillUpgradeExp read the item count back out of the txt_item_cost_num label, so fillItemInfo must
 * run before them. OnClickUpgrade checks the level cap, mItemNum and mNeedMoney before it asks
 * EquipmentMgr to upgrade. When the upgrade event for this equip arrives, an effect plays and all
 * four areas are refilled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using cfg;

public class EquipUpgradePanel : View
{
    //升阶需求：装备需求已经达到最大等级
    private const int TXT_EQUIP_UPGRADE_MAX_LEVEL = 520;
    private const int TXT_BINGLI_LABEL = 97;//兵力：
    private const int TXT_WULI_LABEL = 98;//武力：
    private const int TXT_ZHILI_LABEL = 99;//智力：
    //装备升阶达到阶级限制
    public const int TXT_REACH_EQUIP_MAX_LEVEL = 521;
    //金钱不足
    private const int TXT_NO_ENOUGH_MONEY = 36;
    //没有升阶所需物品
    private const int TXT_NO_UPGRADE_ITEM = 827;

    #region 属性
    #endregion

    #region UI

    #region Fields
    
    private GameObject btn_upgrade;
    private GameObject btn_close;
    private GameObject m_effect_upgrade;
    private GameObject txt_exp;
    private GameObject txt_item_cost_num;
    private GameObject txt_money_cost;
    private GameObject pgsb_exp;
    private GameObject m_item_icon;
    private GameObject txt_item_name;
    private GameObject[] m_equip_upgrade_props;
    private GameObject m_equip_upgrade_propsObj;
    private GEquipUpgradeProp grp_prop1;
    private GEquipUpgradeProp grp_prop2;
    private GameObject txt_add_prop_desc;
    private GameObject m_equip_rank;
    private GameObject txt_equip_name;
    private GameObject txt_upgrade_max;
    private GameObject m_equip_icon;
    private GameObject m_equip_frame;
    #endregion

    /// <summary>
    /// Finds each widget by its path under this panel and registers the panel with ViewManager. The
    /// paths must match the prefab, or Find returns null and the .gameObject access throws.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        btn_upgrade = transform.Find("btn_upgrade").gameObject;
        btn_close = transform.Find("btn_close").gameObject;
        m_effect_upgrade = transform.Find("m_effect_upgrade").gameObject;
        txt_exp = transform.Find("xiadi/xuqiu/txt_exp").gameObject;
        txt_item_cost_num = transform.Find("xiadi/xuqiu/txt_item_cost_num").gameObject;
        txt_money_cost = transform.Find("xiadi/xuqiu/txt_money_cost").gameObject;
        pgsb_exp = transform.Find("xiadi/xuqiu/pgsb_exp").gameObject;
        m_item_icon = transform.Find("xiadi/jingtie/m_item_icon").gameObject;
        txt_item_name = transform.Find("xiadi/jingtie/txt_item_name").gameObject;
        // The stat rows come from the UIGameObjectList component on this node; fillEquipInfo fills
        // them in order and hides the rest.
        m_equip_upgrade_props = transform.Find("shangdi/zhuangbeishuxing/m_equip_upgrade_props").gameObject.GetComponent<UIGameObjectList>().objects;
        m_equip_upgrade_propsObj = transform.Find("shangdi/zhuangbeishuxing/m_equip_upgrade_props").gameObject;
        // Makes sure each of the two named rows carries a GEquipUpgradeProp component.
        grp_prop1 = View.AddComponentIfNotExist<GEquipUpgradeProp>(transform.Find("shangdi/zhuangbeishuxing/m_equip_upgrade_props/grp_prop1").gameObject);
        grp_prop2 = View.AddComponentIfNotExist<GEquipUpgradeProp>(transform.Find("shangdi/zhuangbeishuxing/m_equip_upgrade_props/grp_prop2").gameObject);
        txt_add_prop_desc = transform.Find("shangdi/zhuangbeishuxing/txt_add_prop_desc").gameObject;
        m_equip_rank = transform.Find("shangdi/pinzhi/m_equip_rank").gameObject;
        txt_equip_name = transform.Find("shangdi/zhuangbeiming/txt_equip_name").gameObject;
        txt_upgrade_max = transform.Find("shangdi/zhuangbeiming/txt_upgrade_max").gameObject;
        m_equip_icon = transform.Find("shangdi/zhuangbeikuang/m_equip_icon").gameObject;
        m_equip_frame = transform.Find("shangdi/zhuangbeikuang/m_equip_frame").gameObject;

        ViewManager.GetInstance().addView(this);
    }
    #endregion

    #region 产生新对象
    #endregion

    #region View 接口
    public EquipUpgradePanel()
    {
    }
    /// <summary>
    /// Label colors captured in onInit, so a cost label shown in red can go back to its normal
    /// color once the player can afford it.
    /// </summary>
    private Color mMoneyDefaultColor;
    private Color mItemNumDefaultColor;
    private int mEquipId;
    /// <summary>
    /// Items to spend on the next upgrade. fillItemInfo sets it only while the equipment is below
    /// its max level; at max it keeps its old value, but OnClickUpgrade rejects max level before
    /// reading it.
    /// </summary>
    private int mItemNum;
    /// <summary>
    /// Money for mItemNum items, set by fillUpgradeCost and checked against the role's money on
    /// click.
    /// </summary>
    private int mNeedMoney;
    /// <summary>
    /// Level saved just before the upgrade request is sent; anim compares against it to decide
    /// whether to show the stat change tip.
    /// </summary>
    private int mLevelBeforeUpgrade;
    protected override void onInit()
    {
        layer = LAYER_DIALOG;

        UIEventListener.Get(btn_upgrade).onClick = new UIEventListener.VoidDelegate(OnClickUpgrade);
        UIEventListener.Get(btn_close).onClick = new UIEventListener.VoidDelegate(OnClickClose);

        // The default colors are read here, before any SetLabelText call recolors these labels.
        mMoneyDefaultColor = txt_money_cost.GetComponent<UILabel>().color;
        mItemNumDefaultColor = txt_item_cost_num.GetComponent<UILabel>().color;
    }

    protected override void onDestroy()
    {
        
    }

    protected override void onShow(object param = null, System.Type childView = null)
    {
        // param must be the equip id as a boxed int; without it the panel closes itself.
        if (param == null)
        {
            Hide();
            return;
        }
        // The effect starts hidden, and anim flickers it after an upgrade.
        m_effect_upgrade.SetActive(false);
        // Paired with the unsubscribe in onHide, so a hidden panel does not react to upgrades.
        EquipmentEvent.OnEquipUpgrade += OnEquipUpgrade;
        mEquipId = (int)param;

        // Order matters: fillUpgradeCost and fillUpgradeExp parse the count that fillItemInfo
        // writes to txt_item_cost_num.
        fillEquipInfo();
        fillItemInfo();
        fillUpgradeCost();
        fillUpgradeExp();
    }

    protected override void onHide(System.Type childView = null)
    {
        EquipmentEvent.OnEquipUpgrade -= OnEquipUpgrade;
    }
    #endregion

    #region private methods 私有方法

    /// <summary>
    /// 升阶
    /// </summary>
    /// <param name="go"></param>
    private void OnClickUpgrade(GameObject go)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        Equip equip = Singleton<EquipmentMgr>.Instance.GetEquip(mEquipId);
        EquipmentCfg eCfg = EquipmentCfg.Get(equip.typeId);
        // The checks run in order (level cap, then items, then money). Each failure shows one
        // alert and sends nothing.
        if (equip.level >= eCfg.maxLevel)
        {
            AlertBox.Show(TXT_REACH_EQUIP_MAX_LEVEL);
            return;
        }
        if ( mItemNum == 0 )
        {
            AlertBox.Show(TXT_NO_UPGRADE_ITEM);
            return;
        }
        if (mNeedMoney > Singleton<RoleMgr>.Instance.Money)
        {
            AlertBox.Show(TXT_NO_ENOUGH_MONEY);
            return;
        }
        Singleton<AudioMgr>.Instance.PlayEquipUpgrade();
        // The level is saved so anim can tell a real rank gain from exp that only filled part of
        // the bar.
        mLevelBeforeUpgrade = equip.level;
        Singleton<EquipmentMgr>.Instance.UpgradeEquipment(mEquipId, mItemNum);
    }
    /// <summary>
    /// 关闭该界面
    /// </summary>
    /// <param name="go"></param>
    private void OnClickClose(GameObject go)
    {
        Hide();
    }

    private void fillEquipInfo()
    {
        Equip equip = Singleton<EquipmentMgr>.Instance.GetEquip(mEquipId);
        EquipmentCfg eCfg = EquipmentCfg.Get(equip.typeId);

        //武力
        int wuli = EquipmentMgr.GetWuli(eCfg.id,equip.level);
        //智力
        int zhili = EquipmentMgr.GetZhili(eCfg.id,equip.level);
        //兵力
        int bingli = EquipmentMgr.GetBingli(eCfg.id,equip.level);
        // Slot index. Only stats above zero get a row, packed from slot 0 in the order bingli,
        // wuli, zhili. For example, bingli 0, wuli 30 and zhili 12 put wuli in slot 0 and zhili in
        // slot 1, and the loop below hides every later slot. The list needs at least as many slots
        // as there are positive stats.
        int i = 0;
        if (bingli > 0)
        {
            //兵力
            GEquipUpgradeProp prop = m_equip_upgrade_props[i].GetComponent<GEquipUpgradeProp>();
            prop.txt_label.SetActive(true);
            prop.txt_prop1.SetActive(true);
            View.SetLabelText(prop.txt_label, Utils.GetString(TXT_BINGLI_LABEL));
            View.SetLabelText(prop.txt_prop1, "+" + bingli);

            if (equip.level < eCfg.maxLevel)//如果不是满阶，显示下级属性
            {
                prop.txt_prop2.SetActive(true);
                View.SetLabelText(prop.txt_prop2, "+" + EquipmentMgr.GetBingli(eCfg.id, equip.level + 1));
            } 
            else
            {
                prop.txt_prop2.SetActive(false);
            }
            ++i;
        }
        if (wuli > 0)
        {
            GEquipUpgradeProp prop = m_equip_upgrade_props[i].GetComponent<GEquipUpgradeProp>();
            prop.txt_label.SetActive(true);
            prop.txt_prop1.SetActive(true);
            View.SetLabelText(prop.txt_label, Utils.GetString(TXT_WULI_LABEL));
            View.SetLabelText(prop.txt_prop1, "+" + wuli);

            if (equip.level < eCfg.maxLevel)//如果不是满阶，显示下级属性
            {
                prop.txt_prop2.SetActive(true);
                View.SetLabelText(prop.txt_prop2, "+" + EquipmentMgr.GetWuli(eCfg.id, equip.level + 1));
            }
            else
            {
                prop.txt_prop2.SetActive(false);
            }
            ++i;
        }
        if (zhili > 0)
        {
            GEquipUpgradeProp prop = m_equip_upgrade_props[i].GetComponent<GEquipUpgradeProp>();
            prop.txt_label.SetActive(true);
            prop.txt_prop1.SetActive(true);
            View.SetLabelText(prop.txt_label, Utils.GetString(TXT_ZHILI_LABEL));
            View.SetLabelText(prop.txt_prop1, "+" + zhili);

            if (equip.level < eCfg.maxLevel)//如果不是满阶，显示下级属性
            {
                prop.txt_prop2.SetActive(true);
                View.SetLabelText(prop.txt_prop2, "+" + EquipmentMgr.GetZhili(eCfg.id, equip.level + 1));
            }
            else
            {
                prop.txt_prop2.SetActive(false);
            }
            ++i;
        }

        // Hides leftover rows, including rows filled on an earlier refresh for a stat that is now
        // zero.
        for (int idx = i; idx < m_equip_upgrade_props.Length; ++idx)
        {
            GEquipUpgradeProp prop = m_equip_upgrade_props[idx].GetComponent<GEquipUpgradeProp>();
            prop.txt_label.SetActive(false);
            prop.txt_prop1.SetActive(false);
            prop.txt_prop2.SetActive(false);
        }

        View.SetUISpriteName(m_equip_rank, EquipmentMgr.GetEquipLabelAtlasSprite(eCfg.quality), false);
        View.SetUISpriteName(m_equip_frame, EquipmentMgr.GetEquipFrameAtlasSprite(eCfg.quality), false);
        View.SetUISpriteName(m_equip_icon, eCfg.atlas, eCfg.picPath, false);
        // The name gets a quality color prefix and, above level 0, a suffix such as " +3" for
        // level 3.
        View.SetLabelText(txt_equip_name, EquipmentMgr.GetEquipQualityColorString(eCfg.quality) + eCfg.name + (equip.level > 0 ? " +" + equip.level : string.Empty), Color.white);
        View.SetLabelText(txt_upgrade_max, Utils.GetString(TXT_EQUIP_UPGRADE_MAX_LEVEL, eCfg.maxLevel));
        View.SetLabelText(txt_add_prop_desc, eCfg.extraAttributeDesc);
    }
    private void fillItemInfo()
    {
        // Upgrades consume one fixed item type from cfg.Consts; the owned count comes from
        // ItemMgr.
        int itemId = cfg.Consts.ITEM_JINGTIE_ID;
        int itemNum = Singleton<ItemMgr>.Instance.GetItemNum(itemId);
        ItemsCfg itemCfg = ItemsCfg.Get(itemId);

        View.SetUISpriteName(m_item_icon, itemCfg.iconAtlas, itemCfg.iconSprite, false);
        View.SetLabelText(txt_item_name, itemCfg.name);

        Equip equip = Singleton<EquipmentMgr>.Instance.GetEquip(mEquipId);
        EquipmentCfg eCfg = EquipmentCfg.Get(equip.typeId);
        // The upgrade table row is chosen by the current level; its exp and money arrays are
        // indexed by equipment quality.
        EquipmentUpgradeCfg euCfg = EquipmentUpgradeCfg.Get(equip.level);
        
        //未满阶
        if (equip.level != eCfg.maxLevel)
        {
            // Items needed is the missing exp divided by exp per item, rounded up. For example,
            // 250 missing exp at 100 per item gives 2 with remainder 0.5, so 3 items. Owning only
            // 2 caps mItemNum at 2, and the label reads "2/2".
            int exp = euCfg.exp[eCfg.quality] - equip.exp;
            int needItemNum = exp / eCfg.upgradeExpPerItem ;
            float tmp = (float)exp / (float)eCfg.upgradeExpPerItem - needItemNum;
            if (tmp > 0) needItemNum += 1;
            if (needItemNum <= itemNum)
            {
                mItemNum = needItemNum;
            } else mItemNum = itemNum;

            // The label turns red when no item can be spent. The text before the slash is what
            // fillUpgradeCost and fillUpgradeExp parse.
            View.SetLabelText(txt_item_cost_num, mItemNum+"/"+itemNum,
                mItemNum > 0 ? mItemNumDefaultColor : Color.red);
        }
        else//直接满阶
        {
            // At max level the label holds just "0", which later parses as a cost of zero.
            View.SetLabelText(txt_item_cost_num, "0");
        }
        
    }

    private void fillUpgradeCost()
    {
        Equip equip = Singleton<EquipmentMgr>.Instance.GetEquip(mEquipId);
        EquipmentCfg eCfg = EquipmentCfg.Get(equip.typeId);
        EquipmentUpgradeCfg euCfg = EquipmentUpgradeCfg.Get(equip.level);

        // The cost is parsed from the label text rather than taken from mItemNum, so the label
        // must already start with a number.
        string itemNumStr = View.GetLabelText(txt_item_cost_num);
        string[] strArr = itemNumStr.Split('/');
        int itemCost = int.Parse(strArr[0]);
        // Money is this level's per-item price for the quality times the item count. For example,
        // 50 per item times 2 items gives 100. The label turns red when that exceeds the role's
        // money.
        mNeedMoney = euCfg.upgradeMoneyPerItem[eCfg.quality] * itemCost;
        View.SetLabelText(txt_money_cost, mNeedMoney.ToString(),
            mNeedMoney <= Singleton<RoleMgr>.Instance.Money ? mMoneyDefaultColor : Color.red);
    }
    private void fillUpgradeExp()
    {
        Equip equip = Singleton<EquipmentMgr>.Instance.GetEquip(mEquipId);
        EquipmentCfg eCfg = EquipmentCfg.Get(equip.typeId);
        EquipmentUpgradeCfg euCfg = EquipmentUpgradeCfg.Get(equip.level);
        // At max level the bar is emptied and the label shows 0/0.
        if (equip.level == eCfg.maxLevel)
        {
            View.SetLabelText(txt_exp, "0/0");
            View.SetProgressBar(pgsb_exp, 0);
        }
        else
        {
            string itemNumStr = View.GetLabelText(txt_item_cost_num);
            string[] strArr = itemNumStr.Split('/');
            int itemCost = int.Parse(strArr[0]);
            // The preview exp is items times exp per item. With 120 of 400 exp at 100 per item and
            // only 2 items owned, the bar shows (120+200)/400 = 0.8 and the label marks +200
            // between color tags.
            int addExp = itemCost * eCfg.upgradeExpPerItem;
            int totalExp = euCfg.exp[eCfg.quality];
            if(addExp > 0)
            {
                View.SetProgressBar(pgsb_exp, (float)(equip.exp + addExp)/ (float)totalExp);
                View.SetLabelText(txt_exp, equip.exp + "[00ff00]+" + addExp + "[ffffff]/" + totalExp);
            }
            else
            {
                View.SetProgressBar(pgsb_exp, (float)equip.exp / (float)totalExp);
                View.SetLabelText(txt_exp, equip.exp +"/"+ totalExp);
            }
        }
    }

    /// <summary>
    /// 装备升级后，显示动画效果
    /// </summary>
    /// <param name="equipId"></param>
    private void OnEquipUpgrade(int equipId)
    {
        Singleton<AudioMgr>.Instance.PlayClickButton();
        // The click sound plays for every upgrade event; only events for the shown equip go on to
        // the animation.
        if (equipId != mEquipId) return;
        StartCoroutine(anim());
    }
    /// <summary>
    /// Waits for the flicker effect to finish before refilling, so the new numbers appear only
    /// after the effect.
    /// </summary>
    private IEnumerator anim()
    {
        yield return StartCoroutine(Utils.FlickEffect(new GameObject[] { m_effect_upgrade }, 2f));
        // The stat tip shows only when the level rose. An upgrade that only added exp refills the
        // panel without it.
        if (Singleton<EquipmentMgr>.Instance.GetEquip(mEquipId).level > mLevelBeforeUpgrade)
            showUpgradePropChangeTip(mEquipId);
        // Same fill order as onShow, for the same reason.
        fillEquipInfo();
        fillItemInfo();
        fillUpgradeCost();
        fillUpgradeExp();
    }
    private void showUpgradePropChangeTip(int equipId)
    {
        //装备变化后的属性
        Equip equip = Singleton<EquipmentMgr>.Instance.GetEquip(equipId);
        PropChangeContext context = new PropChangeContext();
        // Each change is the stat at the new level minus the stat one level below. This runs only
        // after a level rise, so level - 1 is at least the level saved before the upgrade.
        context.bingli = EquipmentMgr.GetBingli(equip.typeId, equip.level) - EquipmentMgr.GetBingli(equip.typeId, equip.level - 1);
        context.wuli = EquipmentMgr.GetWuli(equip.typeId, equip.level) - EquipmentMgr.GetWuli(equip.typeId, equip.level - 1);
        context.zhili = EquipmentMgr.GetZhili(equip.typeId, equip.level) - EquipmentMgr.GetZhili(equip.typeId, equip.level - 1);

        Utils.ShowPropChangeTip(context);
    }
    #endregion
}
