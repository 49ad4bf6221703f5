/*
 * Drives the activity screen, where a scrolling list of label cells on the left selects one of
 * four content pages (supply, first recharge, exchange, month card) and only one page is visible
 * at a time. onShow rebuilds the label list, fills every page from ActivityMgr, ItemMgr and
 * ShopMgr, then selects the page named by the show parameter or the last page used. The OnClick
 * page handlers switch page visibility, store the choice in mFunc and refresh the label
 * highlights. Supply events are subscribed in onShow and removed in onHide, so the supply button
 * and hint follow ActivityMgr only while the panel is shown.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using battlelogic;

public class ActivityPanel : View 
{
	/// <summary>
	/// Page identifiers; None means no page has been chosen yet and is turned into Supply when the
	/// panel is shown.
	/// </summary>
	public enum Func
	{
		None,
		Supply,
		FirstRecharge,
		Exchange,
		MonthCard,
	}
	
	/// <summary>
	/// Label cells created by fillActivityLabels; mLabelFirstRecharge is assigned only when first
	/// recharge is available, which is why updateLabelSelect checks each one before use.
	/// </summary>
	GActivityLabelCell mLabelSupply;
	GActivityLabelCell mLabelFirstRecharge;
	GActivityLabelCell mLabelExchange;
	GActivityLabelCell mLabelMonthCard;
	
	
	/// <summary>
	/// Selected page; it is kept across hide and show, so reopening without a parameter returns to
	/// the last page.
	/// </summary>
	Func mFunc;
	
	const int TXT_GET_FOOD = 814;
	const int ACTIVITY_FINISHED = 844;
	const int TXT_MONTH_CARD_DAY_LEFT = 840;
	const int TXT_CAN_NOT_BUY_MONTH_CARD_YET = 841;
	
	GameObject btn_main_panel;
	GameObject m_supply;
	GameObject btn_supply;
	GameObject m_first_recharge;
	GameObject btn_recharge;
	/// <summary>
	/// Reward slots taken from the UIGameObjectList under m_rewards; fillFirstRechargeRewards shows
	/// one slot per reward item and hides the rest.
	/// </summary>
	GameObject[] m_rewards;
	GameObject m_rewardsObj;
	GFirstRechargeRewardGrid grp_reward_1;
	GFirstRechargeRewardGrid grp_reward_2;
	GFirstRechargeRewardGrid grp_reward_3;
	GFirstRechargeRewardGrid grp_reward_4;
	GameObject scp_activity;
	GActivityLabelCell m_cell;
	GameObject m_exchange;
	GameObject btn_exchange;
	GameObject txt_cdkey;
	GameObject m_month_card;
	GameObject btn_month_card_renew;
	GameObject btn_month_card_buy;
	GameObject txt_month_card_time_left;
	
	protected override void onInit() 
	{
		UIEventListener.Get(btn_main_panel).onClick = OnClickMainPanel;
		UIEventListener.Get(btn_exchange).onClick = OnExchange;
		
		mFunc = Func.None;
	}
	
	protected override void onDestroy() 
	{		
	}
	
	protected override void onShow(object param = null, Type childView = null)
	{
		// Each handler is added here and removed in onHide, so it stays attached once and only
		// while the panel is visible.
		ActivityEvent.OnSupplyAvailableChanged += OnSupplyAvailableChanged;
		ActivityEvent.OnSupplyAccepted += OnSupplyAccepted;
		ActivityEvent.OnSupplyFinished += OnSupplyFinished;

		// A non-null param must be a boxed Func or the cast throws InvalidCastException; a null
		// param keeps the previous page.
		mFunc = (param != null) ? (Func)param : mFunc;
		
		if (mFunc == Func.None)
		{
			mFunc = Func.Supply;
		}
		
		// Labels must be built before the fill methods, because fillSupply, fillFirstRecharge and
		// fillMonthCard write to the label cells stored here.
		fillActivityLabels();
		
		fillSupply();
		fillFirstRecharge();
		fillMonthCard();
		
		// Passing null instead of a clicked object marks a programmatic selection, so no click
		// sound plays.
		switch (mFunc)
		{
		case Func.Supply:
			OnClickSupply(null);
			break;
		case Func.FirstRecharge:
			OnClickFirstRecharge(null);
			break;
		case Func.Exchange:
			OnClickExchange(null);
			break;
		case Func.MonthCard:
			OnClickMonthCard(null);
			break;
		}
	}

	protected override void onHide(Type childView = null)
	{
		ActivityEvent.OnSupplyAvailableChanged -= OnSupplyAvailableChanged;
		ActivityEvent.OnSupplyAccepted -= OnSupplyAccepted;
		ActivityEvent.OnSupplyFinished -= OnSupplyFinished;
		
	}
	
	protected void OnClickMainPanel(GameObject go)
	{
		Singleton<AudioMgr>.Instance.PlayClickButton();
		
		// Every view is hidden before MainPanel is shown, returning to the main screen.
		ViewManager.GetInstance().HideAll();
		ViewManager.GetInstance().ShowView<MainPanel>(-1, null);
	}
	
	void fillActivityLabels()
	{
		var scp = scp_activity.GetComponent<UIScrollPanel>();
		// Clearing first keeps the list from gaining duplicate cells each time the panel is shown
		// again.
		scp.Clear();
		
		// Cells are appended in display order: supply, first recharge (only when available),
		// exchange, month card.
		var go = scp.MakeCell();
		var gActivityLabelCell = go.GetComponent<GActivityLabelCell>();
		mLabelSupply = gActivityLabelCell;
		SetUISpriteName(gActivityLabelCell.m_activity_label, cfg.Consts.ACTIVITY_LABEL_ATLAS, cfg.Consts.ACTIVITY_LABEL_SUPPLY);
		gActivityLabelCell.m_new_hint.SetActive(Singleton<ActivityMgr>.Instance.IsSupplyActive);
		UIEventListener.Get(gActivityLabelCell.ckb_activity).onClick = OnClickSupply;
		scp.AddLast(go);

		if (Singleton<ActivityMgr>.Instance.IsFirstRechargeAvailable)
		{
			var go1 = scp.MakeCell();
			var gActivityLabelCell1 = go1.GetComponent<GActivityLabelCell>();
			SetUISpriteName(gActivityLabelCell1.m_activity_label, cfg.Consts.ACTIVITY_LABEL_ATLAS, cfg.Consts.ACTIVITY_LABEL_FIRST_RECHARGE);
			mLabelFirstRecharge = gActivityLabelCell1;
			gActivityLabelCell1.m_new_hint.SetActive(false);
			UIEventListener.Get(gActivityLabelCell1.ckb_activity).onClick = OnClickFirstRecharge;
			scp.AddLast(go1);
		}
		
		var go2 = scp.MakeCell();
		var gActivityLabelCell2 = go2.GetComponent<GActivityLabelCell>();
		mLabelExchange = gActivityLabelCell2;
		SetUISpriteName(gActivityLabelCell2.m_activity_label, cfg.Consts.ACTIVITY_LABEL_ATLAS, cfg.Consts.ACTIVITY_LABEL_EXCHANGE);
		gActivityLabelCell2.m_new_hint.SetActive(false);
		UIEventListener.Get(gActivityLabelCell2.ckb_activity).onClick = OnClickExchange;
		mLabelExchange.m_activity_inactive.SetActive(false);
		scp.AddLast(go2);
		
		var go3 = scp.MakeCell();
		var gActivityLabelCell3 = go3.GetComponent<GActivityLabelCell>();
		mLabelMonthCard = gActivityLabelCell3;
		SetUISpriteName(gActivityLabelCell3.m_activity_label, cfg.Consts.ACTIVITY_LABEL_ATLAS, cfg.Consts.ACTIVITY_LABEL_MONTH_CARD);
		gActivityLabelCell3.m_new_hint.SetActive(false);
		UIEventListener.Get(gActivityLabelCell3.ckb_activity).onClick = OnClickMonthCard;
		mLabelMonthCard.m_activity_inactive.SetActive(false);
		scp.AddLast(go3);

		// ReRange lays out the cells once all of them have been added.
		scp.ReRange();
	}
	
	void updateLabelSelect()
	{
		// Unity's bool conversion is false for null or destroyed objects, so a label that was
		// never created is skipped.
		if (mLabelSupply)
		{
			mLabelSupply.m_select.SetActive(mFunc == Func.Supply);
		}
		if (mLabelFirstRecharge)
		{
			mLabelFirstRecharge.m_select.SetActive(mFunc == Func.FirstRecharge);
		}
		if (mLabelExchange)
		{
			mLabelExchange.m_select.SetActive(mFunc == Func.Exchange);
		}
		if (mLabelMonthCard)
		{
			mLabelMonthCard.m_select.SetActive(mFunc == Func.MonthCard);
		}
	}
	
	void OnClickSupply(GameObject go)
	{
		// go is null when called from onShow, so the sound plays only on real clicks.
		if (go != null)
		{
			Singleton<AudioMgr>.Instance.PlayClickButton();
		}
		
		// All four pages are set explicitly so exactly one is visible whatever page was shown
		// before.
		m_first_recharge.SetActive(false);
		m_supply.SetActive(true);
		m_exchange.SetActive(false);
		m_month_card.SetActive(false);
		
		mFunc = Func.Supply;
		
		updateLabelSelect();
	}
	
	void OnClickFirstRecharge(GameObject go)
	{
		if (go != null)
		{
			Singleton<AudioMgr>.Instance.PlayClickButton();
		}
		
		m_first_recharge.SetActive(true);
		m_supply.SetActive(false);
		m_exchange.SetActive(false);
		m_month_card.SetActive(false);
		
		mFunc = Func.FirstRecharge;
		
		updateLabelSelect();
	}
	
	void OnClickExchange(GameObject go)
	{
		if (go != null)
		{
			Singleton<AudioMgr>.Instance.PlayClickButton();
		}
		
		m_first_recharge.SetActive(false);
		m_supply.SetActive(false);
		m_exchange.SetActive(true);
		m_month_card.SetActive(false);
		
		mFunc = Func.Exchange;
		
		updateLabelSelect();
	}
	
	void OnClickMonthCard(GameObject go)
	{
		if (go != null)
		{
			Singleton<AudioMgr>.Instance.PlayClickButton();
		}
		
		m_first_recharge.SetActive(false);
		m_supply.SetActive(false);
		m_exchange.SetActive(false);
		m_month_card.SetActive(true);
		
		mFunc = Func.MonthCard;
		
		updateLabelSelect();
	}
	
	void fillSupply()
	{
		// Calling the change handler directly sets the initial button and hint state with the same
		// logic used for later events.
		UIEventListener.Get(btn_supply).onClick = OnClickAcceptSupply;
		
		OnSupplyAvailableChanged();
	}
	
	void OnClickAcceptSupply(GameObject go)
	{
		Singleton<ActivityMgr>.Instance.AcceptSupply();
	}
	void OnSupplyAvailableChanged()
	{
		// The claim button and new hint show only while supply is active and not yet accepted;
		// e.g. active but already accepted gives false and hides both.
		var bActive = Singleton<ActivityMgr>.Instance.IsSupplyActive && !Singleton<ActivityMgr>.Instance.IsSupplyAccepted;
		btn_supply.SetActive(bActive);
		mLabelSupply.m_activity_inactive.SetActive(false);
		mLabelSupply.m_new_hint.SetActive(bActive);
	}
	void OnSupplyAccepted()
	{
		AlertBox.Show(Utils.GetString(TXT_GET_FOOD, cfg.Consts.FOOD_SUPPLY));
	}
	void OnSupplyFinished()
	{
		AlertBox.Show(ACTIVITY_FINISHED);
	}
	
	void fillFirstRecharge()
	{
		// When first recharge is unavailable its label cell was never created, so returning here
		// also avoids touching mLabelFirstRecharge.
		if (!Singleton<ActivityMgr>.Instance.IsFirstRechargeAvailable)
		{
			return;
		}
		
		UIEventListener.Get(btn_recharge).onClick = OnClickRecharge;
		
		fillFirstRechargeRewards(Singleton<ItemMgr>.Instance.GetDropDetailInfo(cfg.Consts.FIRST_RECHARGE_REWARD_DROP_ID));
		mLabelFirstRecharge.m_activity_inactive.SetActive(false);
	}
	
	void fillMonthCard()
	{
		UIEventListener.Get(btn_month_card_buy).onClick = OnClickMonthCardBuy;
		UIEventListener.Get(btn_month_card_renew).onClick = OnClickMonthCardBuy;

		mLabelMonthCard.m_activity_inactive.SetActive(false);
		
		// Zero days left shows Buy; a positive count shows Renew and the remaining-days text, e.g.
		// 12 shows Renew with the text filled with 12.
		int leftDay = Singleton<ShopMgr>.Instance.GetYueKaDayLeft();
		View.SetLabelText(txt_month_card_time_left, Utils.GetString(TXT_MONTH_CARD_DAY_LEFT, leftDay));
		txt_month_card_time_left.SetActive(leftDay > 0);
		btn_month_card_buy.SetActive(leftDay == 0);
		btn_month_card_renew.SetActive(leftDay > 0);
	}
	
	void OnClickMonthCardBuy(GameObject go)
	{
		int leftDay = Singleton<ShopMgr>.Instance.GetYueKaDayLeft();
		// Buying or renewing opens the shop only when the days left are at most
		// BUY_YUEKA_DAY_AHEAD; e.g. with a limit of 3, 5 days left shows the alert while 3 days
		// opens the YuanBao page.
		if (leftDay > cfg.Consts.BUY_YUEKA_DAY_AHEAD)
		{
			AlertBox.Show(Utils.GetString(TXT_CAN_NOT_BUY_MONTH_CARD_YET, cfg.Consts.BUY_YUEKA_DAY_AHEAD));
			return;
		}
		this.ShowChildView<ShopPanel>(-1, ShopPanel.PageIndex.YuanBao);
	}
	
	void OnClickRecharge(GameObject go)
	{
		this.ShowChildView<ShopPanel>(-1, ShopPanel.PageIndex.YuanBao);
	}
	
	void fillFirstRechargeRewards(List<ItemMgr.ItemDescInfo> listItemDescInfo)
	{
		// Slots beyond the reward count are hidden; e.g. 4 slots and 2 rewards show slots 0 and 1
		// and hide 2 and 3. Rewards beyond the slot count are not shown.
		for (int i = 0; i < m_rewards.Length; ++i)
		{
			m_rewards[i].SetActive(i < listItemDescInfo.Count);
			if (i < listItemDescInfo.Count)
			{
				fillFirstRechargeReward(m_rewards[i].GetComponent<GFirstRechargeRewardGrid>(), listItemDescInfo[i]);
			}
		}
	}
	
	/// <summary>
	/// Fills one reward slot with amount, icon, frame, fragment mask and name, then attaches the
	/// item info so OnClickRewardGrid can read it back from the clicked object.
	/// </summary>
	void fillFirstRechargeReward(GFirstRechargeRewardGrid gFirstRechargeRewardGrid, ItemMgr.ItemDescInfo itemDescInfo)
	{
		View.SetLabelText(gFirstRechargeRewardGrid.txt_reward_amount, itemDescInfo.num.ToString());
		
		// extra is used as an equipment or hero config id for those types, as a quality for the
		// COLLECTION_FRAG frame, and as the item config id for ITEM.
		if (itemDescInfo.type == (int)ItemMgr.ItemType.EQUIPMENT)
		{
			var equipmentCfg = cfg.EquipmentCfg.Get((int)itemDescInfo.extra);
			SetUISpriteName(gFirstRechargeRewardGrid.m_reward_icon, equipmentCfg.atlas, equipmentCfg.picPath);
			SetUISpriteName(gFirstRechargeRewardGrid.m_reward_frame, EquipmentMgr.GetEquipFrameAtlasSprite(equipmentCfg.quality));
		}
		else if (itemDescInfo.type == (int)ItemMgr.ItemType.HERO)
		{
			var heroCfg = cfg.HeroCfg.Get((int)itemDescInfo.extra);
			var heroModelCfg = cfg.HeroModelCfg.Get(heroCfg.modelId);
			SetUISpriteName(gFirstRechargeRewardGrid.m_reward_icon, heroModelCfg.headAtlas, heroModelCfg.headSprite);
			SetUISpriteName(gFirstRechargeRewardGrid.m_reward_frame, HeroMgr.GetHeadFrameName(heroCfg.quality));
		}
		else
		{
			// ITEM rewards also pass through this branch and get the frame for id 0, which the
			// ITEM block below replaces.
			SetUISpriteName(gFirstRechargeRewardGrid.m_reward_icon, itemDescInfo.icon);
			if (itemDescInfo.type == (int)ItemMgr.ItemType.COLLECTION_FRAG)
			{
				SetUISpriteName(gFirstRechargeRewardGrid.m_reward_frame, HeroMgr.GetHeadFrameName((int)itemDescInfo.extra));
			}
			else
			{
				SetUISpriteName(gFirstRechargeRewardGrid.m_reward_frame, ItemMgr.GetItemFrameSpriteName(0));
			}
		}
		
		if (itemDescInfo.type == (int)ItemMgr.ItemType.ITEM)
		{
			int itemTypeId = (int)itemDescInfo.extra;
			var itemsCfg = cfg.ItemsCfg.Get(itemTypeId);
			// The mask is shown only for fragment and hero-step subtypes, but its sprite is set
			// for every ITEM either way.
			gFirstRechargeRewardGrid.m_frag_mask.SetActive(itemsCfg.type == (int)ItemMgr.ItemSubType.FRAGNMENT || itemsCfg.type == (int)ItemMgr.ItemSubType.HERO_STEP);
			
			SetUISpriteName(gFirstRechargeRewardGrid.m_reward_frame, ItemMgr.GetItemFrameSpriteName(itemTypeId));
			SetUISpriteName(gFirstRechargeRewardGrid.m_frag_mask, ItemMgr.GetFragAtlasSprite(itemsCfg.type));
		}
		else
		{
			gFirstRechargeRewardGrid.m_frag_mask.SetActive(false);
		}
		
		SetLabelText(gFirstRechargeRewardGrid.txt_reward_desc, itemDescInfo.name);
		
		// All slots share one click handler, so each slot's data travels with its GameObject
		// through UIContext.
		UIContext.Attach(gFirstRechargeRewardGrid.gameObject, itemDescInfo);
		UIEventListener.Get(gFirstRechargeRewardGrid.gameObject).onClick = OnClickRewardGrid;
	}
	
	void OnClickRewardGrid(GameObject go)
	{
		var itemDescInfo = UIContext.Get<ItemMgr.ItemDescInfo>(go);
		// Only ITEM, HERO and EQUIPMENT open a detail view; a click on any other reward type does
		// nothing.
		switch (itemDescInfo.type)
		{
		case (int)ItemMgr.ItemType.ITEM:
			ViewManager.GetInstance().ShowModalView<ItemDescPanel>(-1, (int)itemDescInfo.extra);
			break;
		case (int)ItemMgr.ItemType.HERO:
			ViewManager.GetInstance().ShowModalView<HeroInfoPanel>(-1, new HeroInfo((int)itemDescInfo.extra));
			break;
		case (int)ItemMgr.ItemType.EQUIPMENT:
			var ctx = new EquipContext();
			ctx.equipTypeId = (int)itemDescInfo.extra;
			ViewManager.GetInstance().ShowModalView<EquipmentInfoPanel>(-1, ctx);
			break;
		}
	}
	
	void OnExchange(GameObject go)
	{
		// Null and whitespace-only input is ignored; otherwise the trimmed code is passed to
		// ActivityMgr.
		string text = View.GetLabelText(txt_cdkey);
		if (text != null)
		{
			text = text.Trim();
		}
		if (text != null && text.Length > 0)
		{
			Singleton<ActivityMgr>.Instance.CDKeyExchange(text);
		}
	}
	
	protected override void Awake()
	{
		base.Awake();
		// Each Find path must exist in the prefab, since .gameObject on a failed lookup throws
		// NullReferenceException; the click wiring and fill methods read these fields.
		btn_main_panel = this.transform.Find("back/btn_main_panel").gameObject;
		m_supply = this.transform.Find("m_supply").gameObject;
		btn_supply = this.transform.Find("m_supply/btn_supply").gameObject;
		m_first_recharge = this.transform.Find("m_first_recharge").gameObject;
		btn_recharge = this.transform.Find("m_first_recharge/btn_recharge").gameObject;
		m_rewards = this.transform.Find("m_first_recharge/m_rewards").gameObject.GetComponent<UIGameObjectList>().objects;
		m_rewardsObj = this.transform.Find("m_first_recharge/m_rewards").gameObject;
		grp_reward_1 = View.AddComponentIfNotExist<GFirstRechargeRewardGrid>(this.transform.Find("m_first_recharge/m_rewards/grp_reward_1").gameObject);
		grp_reward_2 = View.AddComponentIfNotExist<GFirstRechargeRewardGrid>(this.transform.Find("m_first_recharge/m_rewards/grp_reward_2").gameObject);
		grp_reward_3 = View.AddComponentIfNotExist<GFirstRechargeRewardGrid>(this.transform.Find("m_first_recharge/m_rewards/grp_reward_3").gameObject);
		grp_reward_4 = View.AddComponentIfNotExist<GFirstRechargeRewardGrid>(this.transform.Find("m_first_recharge/m_rewards/grp_reward_4").gameObject);
		scp_activity = this.transform.Find("activity_list/activity/scp_activity").gameObject;
		m_cell = View.AddComponentIfNotExist<GActivityLabelCell>(this.transform.Find("activity_list/activity/scp_activity/panel/m_cell").gameObject);
		m_exchange = this.transform.Find("m_exchange").gameObject;
		btn_exchange = this.transform.Find("m_exchange/btn_exchange").gameObject;
		txt_cdkey = this.transform.Find("m_exchange/code_input/txt_cdkey").gameObject;
		m_month_card = this.transform.Find("m_month_card").gameObject;
		btn_month_card_renew = this.transform.Find("m_month_card/btn_month_card_renew").gameObject;
		btn_month_card_buy = this.transform.Find("m_month_card/btn_month_card_buy").gameObject;
		txt_month_card_time_left = this.transform.Find("m_month_card/txt_month_card_time_left").gameObject;

		// Registers this instance with ViewManager.
		ViewManager.GetInstance().addView(this);
	}
}
