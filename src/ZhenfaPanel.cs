/*
 * Shows the formation screen: a grid of formation entries on the left and one of two sections on
 * the right. One section chooses the current formation and arranges heroes in its positions; the
 * other spends upgrade items and money on the selected formation. Click handlers change
 * mSelectFormId and mFunction and then call the fill methods, which read configuration through
 * FormationCfg.Get and live state through FormationMgr. The upgrade section treats the text of
 * txt_item_cost as shared state: fillItemInfo writes it, and fillCostMoney, fillFormExp and
 * OnClickUpgrade parse it back, so fillItemInfo has to run first. Events subscribed in onShow and
 * removed in onHide redraw the panel when money, items or formations change.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using cfg;
using formation.msg;
using battlelogic;


/// <summary>
/// Child objects are bound by path in Awake, button handlers are wired in onInit, and the selection
/// state is reset in onShow.
/// </summary>
public class ZhenfaPanel : View
{
	/// <summary>
	/// Which right-hand section is showing; setButtons highlights the matching tab pair, and
	/// m_form_set and m_form_upgrade are toggled to match.
	/// </summary>
	enum Function
	{
		Set,
		Upgrade,
	}

	/// <summary>
	/// Text ids passed to AlertBox.Show and Utils.GetString; TXT_FORM_ACTIVATE_IN_LEVEL is the only
	/// one given an argument, the formation's openLevel.
	/// </summary>
	const int TXT_FORM_NOT_ACTIVE = 988;
	const int TXT_NO_ENOUGH_MONEY = 36;
	const int TXT_NO_UPGRADE_ITEM = 828;
	const int TXT_FORM_REACHED_MAX_LEVEL = 925;
	const int TXT_FORM_ALREADY_SET = 989;
	const int TXT_FORM_ACTIVATE_IN_LEVEL = 990;
	const int TXT_FORM_UPGRADE_SUCCESS = 866;

	/// <summary>
	/// OnClickFormGrid falls back to Set when an inactive formation is picked while Upgrade is
	/// showing.
	/// </summary>
	Function mFunction;
	/// <summary>
	/// Starts as the current formation in onShow and is replaced by the upgraded id in
	/// OnUpgradeForm.
	/// </summary>
	int mSelectFormId;
	/// <summary>
	/// Number of the selected formation's upgrade item the player owns, read in fillItemInfo.
	/// </summary>
	int mItemNum;
	/// <summary>
	/// Money cost of the item count in txt_item_cost, set by fillCostMoney and checked by
	/// OnClickUpgrade before it requests an upgrade.
	/// </summary>
	long mNeedMoney;
	/// <summary>
	/// Captured in onInit so that labels turned red for a shortfall can be put back to their normal
	/// color.
	/// </summary>
	Color mInitTxtColor;

	/// <summary>
	/// First formation id with the matching openLevel found by getNewFormIdSet, or 0 when there is
	/// none.
	/// </summary>
	int mFirstNewFormId;

	/// <summary>
	/// Ids of formations that show the m_new marker; cleared in onShow and filled by
	/// getNewFormIdSet.
	/// </summary>
	readonly HashSet<int> mSetNewFormId = new HashSet<int>();

	/// generated fields

	private GameObject btn_back;
	private GameObject btn_set_on;
	private GameObject btn_set_off;
	private GameObject btn_upgrade_on;
	private GameObject btn_upgrade_off;
	private GameObject m_form_set;
	private GameObject btn_set;
	private GameObject txt_form_info_desc;
	private GameObject txt_form_info_level;
	private GameObject txt_form_name_set;
	private GameObject txt_form_effect_desc;
	private GameObject txt_form_tip;
	private GameObject m_positionsObj;
	/// <summary>
	/// Slots in UIGameObjectList order, so index i is battle position i + 1 for fillFormPosHead and
	/// getPositionInBattle.
	/// </summary>
	private GameObject[] m_positions;
	private GBattlePosition grp_position_1;
	private GBattlePosition grp_position_2;
	private GBattlePosition grp_position_3;
	private GBattlePosition grp_position_4;
	private GameObject m_form_gridsObj;
	/// <summary>
	/// Grid slots in UIGameObjectList order; fillFormGrids assigns sorted ids to them by index.
	/// </summary>
	private GameObject[] m_form_grids;
	private GFormGrid grp_form_1;
	private GFormGrid grp_form_10;
	private GFormGrid grp_form_11;
	private GFormGrid grp_form_4;
	private GFormGrid grp_form_5;
	private GFormGrid grp_form_7;
	private GFormGrid grp_form_8;
	private GFormGrid grp_form_2;
	private GFormGrid grp_form_6;
	private GFormGrid grp_form_9;
	private GFormGrid grp_form_3;
	private GameObject m_form_upgrade;
	private GameObject btn_upgrade;
	private GameObject txt_form_upgrade_effect_desc_next;
	private GameObject m_item_icon;
	private GameObject txt_form_exp;
	private GameObject txt_item_cost;
	private GameObject txt_money_cost;
	private GameObject pgsb_exp;
	private GameObject txt_form_upgrade_effect_desc_cur;
	private GameObject m_level;
	private GameObject txt_level_cur;
	private GameObject txt_level_next;
	private GameObject txt_form_name_upgrade;
	private GameObject m_form_icon_upgrade;

	protected override void onInit()
	{
		layer = LAYER_UP_DIALOG;
		UIEventListener.Get(btn_back).onClick = OnClickBack;
		UIEventListener.Get(btn_set).onClick = OnClickSet;
		UIEventListener.Get(btn_upgrade).onClick = OnClickUpgrade;
		UIEventListener.Get(btn_set_off).onClick = OnClickSetBtn;
		UIEventListener.Get(btn_set_on).onClick = OnClickSetBtn;
		UIEventListener.Get(btn_upgrade_off).onClick = OnClickUpgradeBtn;
		UIEventListener.Get(btn_upgrade_on).onClick = OnClickUpgradeBtn;

		// Read before any fill call can recolor the label red.
		mInitTxtColor = txt_item_cost.GetComponent<UILabel>().color;
	}

	protected override void onDestroy()
	{

	}

	protected override void onShow(object param = null, Type childView = null)
	{
		// Each += here is paired with a -= in onHide, so showing the panel again does not add a
		// second handler.
		RoleEvent.moneyChanged += OnMoneyChanged;
		ItemEvent.itemChangedEvent += OnItemChanged;
		FormationEvent.OnUpgradeForm += OnUpgradeForm;
		FormationEvent.OnSetForm += OnSetForm;

		// New-form markers are rebuilt from scratch, and fillFormGrids must run after this clear.
		mFirstNewFormId = 0;
		mSetNewFormId.Clear();

		mFunction = Function.Set;
		setButtons(mFunction);
		fillFormGrids();
		
		m_form_set.SetActive(true);
		m_form_upgrade.SetActive(false);

		// fillFormGrids runs before this because selectForm reads the id that fillFormGrid
		// attached to each grid object.
		mSelectFormId = FormationMgr.Instance.CurFormId;
		selectForm(mSelectFormId);
		fillFormSet();

		// The null check skips the call when nothing has subscribed to the delegate.
		if (FunctionActivateEvent.OnOpenForm != null)
		{
			FunctionActivateEvent.OnOpenForm();
		}
	}

	protected override void onHide(Type childView = null)
	{
		FormationEvent.OnSetForm -= OnSetForm;
		RoleEvent.moneyChanged -= OnMoneyChanged;
		ItemEvent.itemChangedEvent -= OnItemChanged;
		FormationEvent.OnUpgradeForm -= OnUpgradeForm;
	}

	void OnClickBack(GameObject go)
	{
		Hide();
	}

	void OnClickSet(GameObject go)
	{
		AudioMgr.Instance.PlayClickButton();
		// Setting the formation that is already current does nothing; fillFormSet also hides the
		// set button in that case.
		if (mSelectFormId == FormationMgr.Instance.CurFormId)
		{
			return;
		}

		bool active = FormationMgr.Instance.IsFormActive(mSelectFormId);
		if (!active)
		{
			AlertBox.Show(TXT_FORM_NOT_ACTIVE);
			return;
		}

		// The panel is not redrawn here; OnSetForm refreshes the grid markers and the set section
		// when FormationEvent.OnSetForm fires.
		FormationMgr.Instance.SetFormId(mSelectFormId);
	}

	void OnClickUpgrade(GameObject go)
	{
		AudioMgr.Instance.PlayClickButton();
		FormationCfg formCfg = FormationCfg.Get(mSelectFormId);
		// A nextId of -1 marks the top level, here and also in fillFormUpgrade, fillItemInfo and
		// fillFormExp.
		if (formCfg.nextId == -1)
		{
			AlertBox.Show(TXT_FORM_REACHED_MAX_LEVEL);
			return;
		}

		// fillCostMoney derived mNeedMoney from the same label that is parsed below.
		if (mNeedMoney > RoleMgr.Instance.Money)
		{
			AlertBox.Show(TXT_NO_ENOUGH_MONEY);
			return;
		}

		// The item count to spend is read back from the "used/owned" label written by
		// fillItemInfo. For example, "4/5" sends 4, while "0/3" stops at the check below.
		string[] items = GetLabelText(txt_item_cost).Split('/');
		int itemNum = int.Parse(items[0]);
		if (itemNum == 0)
		{
			AlertBox.Show(TXT_NO_UPGRADE_ITEM);
			return;
		}

		FormationMgr.Instance.UpgradeForm(mSelectFormId, itemNum);
	}

	void OnClickSetBtn(GameObject go)
	{
		AudioMgr.Instance.PlayClickButton();
		if (mFunction == Function.Set)
		{
			return;
		}

		mFunction = Function.Set;
		setButtons(mFunction);

		m_form_upgrade.SetActive(false);
		m_form_set.SetActive(true);
	}

	void OnClickUpgradeBtn(GameObject go)
	{
		AudioMgr.Instance.PlayClickButton();
		if (mFunction == Function.Upgrade)
		{
			return;
		}

		// An inactive formation cannot open the upgrade section; the alert shows its openLevel.
		bool active = FormationMgr.Instance.IsFormActive(mSelectFormId);
		if (!active)
		{
			FormationCfg formCfg = FormationCfg.Get(mSelectFormId);
			AlertBox.Show(TXT_FORM_ACTIVATE_IN_LEVEL, formCfg.openLevel);
			return;
		}

		mFunction = Function.Upgrade;
		setButtons(mFunction);

		m_form_upgrade.SetActive(true);
		m_form_set.SetActive(false);

		// Redrawn on every switch because OnItemChanged only refreshes while the upgrade section
		// is visible.
		fillFormUpgrade();
	}

	void fillFormGrids()
	{
		// Fills mSetNewFormId before fillFormGrid reads it in the loop below.
		getNewFormIdSet();
		
		List<int> ids = FormationMgr.Instance.GetCurFormIdList();
		// FormCompare puts active formations first and orders each group by ascending id.
		ids.Sort(new FormCompare());

		for (int i = 0; i < m_form_grids.Length; i++)
		{
			GameObject go = m_form_grids[i];
			// Slots beyond the number of ids are hidden; ids beyond the number of slots get no
			// grid.
			if (i >= ids.Count)
			{
				go.SetActive(false);
				continue;
			}

			go.SetActive(true);
			int formId = ids[i];
			GFormGrid gFormGrid = go.GetComponent<GFormGrid>();
			fillFormGrid(gFormGrid, formId);
		}
	}

	void getNewFormIdSet()
	{
		// Nothing is marked new unless the manager reports a new form and a function activation id
		// is set.
		if (!FormationMgr.Instance.HasNewForm || FunctionActivateMgr.Instance.CurFunctionActivateId == 0)
		{
			return;
		}

		FunctionActivateCfg funcActCfg = FunctionActivateCfg.Get(FunctionActivateMgr.Instance.CurFunctionActivateId);
		mFirstNewFormId = 0;
		int reachLevel = funcActCfg.level;
		// Every formation whose openLevel equals the activation's level is marked. With level 20,
		// each config with openLevel 20 is added, and the first one met is kept in
		// mFirstNewFormId.
		foreach (FormationCfg formCfg in FormationCfg.GetAllList())
		{
			if (formCfg.openLevel == reachLevel)
			{
				if (mFirstNewFormId == 0)
				{
					mFirstNewFormId = formCfg.id;
				}

				mSetNewFormId.Add(formCfg.id);
			}
		}
	}

	void fillFormGrid(GFormGrid gFormGrid, int formId)
	{
		FormationCfg formCfg = FormationCfg.Get(formId);
		// OnClickFormGrid and selectForm read this attached id back from the grid object.
		UIContext.Attach(gFormGrid.gameObject, formId);
		SetLabelText(gFormGrid.txt_form_level, formCfg.level.ToString());
		SetLabelText(gFormGrid.txt_form_name, formCfg.name);
		gFormGrid.m_new.SetActive(mSetNewFormId.Contains(formId));

		bool active = FormationMgr.Instance.IsFormActive(formId);
		SetUISpriteName(gFormGrid.m_form_icon, formCfg.atlas, formCfg.sprite, !active);

		gFormGrid.m_set.SetActive(FormationMgr.Instance.CurFormId == formId);
		// Assigned on every refill, which replaces the previous handler rather than adding
		// another.
		UIEventListener.Get(gFormGrid.gameObject).onClick = OnClickFormGrid;
	}

	void OnClickFormGrid(GameObject go)
	{
		AudioMgr.Instance.PlayClickButton();
		int formId = UIContext.Get<int>(go);
		// Clicking the grid that is already selected does nothing.
		if (mSelectFormId == formId)
		{
			return;
		}

		mSelectFormId = formId;
		if (mFunction == Function.Upgrade)
		{
			if (!FormationMgr.Instance.IsFormActive(mSelectFormId))
			{
				// jump to set panel
				mFunction = Function.Set;
				m_form_set.SetActive(true);
				m_form_upgrade.SetActive(false);
				setButtons(mFunction);
			}
		}

		// Both sections are redrawn whichever one is visible, so a later tab switch shows this
		// formation.
		selectForm(formId);
		fillFormSet();
		fillFormUpgrade();
	}

	void setButtons(Function function)
	{
		// Every caller passes mFunction, and mFunction is what the switch reads.
		switch (mFunction)
		{
			case Function.Set:
				btn_set_off.SetActive(false);
				btn_set_on.SetActive(true);
				btn_upgrade_off.SetActive(true);
				btn_upgrade_on.SetActive(false);
				break;
			case Function.Upgrade:
				btn_set_off.SetActive(true);
				btn_set_on.SetActive(false);
				btn_upgrade_off.SetActive(false);
				btn_upgrade_on.SetActive(true);
				break;
		}
	}

	/// <summary>
	/// Marks only the grid whose attached id equals formId; hidden grids are included in the loop.
	/// </summary>
	void selectForm(int formId)
	{
		for (int i = 0; i < m_form_grids.Length; i++)
		{
			GameObject go = m_form_grids[i];
			GFormGrid gFormGrid = go.GetComponent<GFormGrid>();

			int gridFormId = UIContext.Get<int>(go);
			gFormGrid.m_select.SetActive(gridFormId == formId);
		}
	}

	void fillFormSet()
	{
		FormationCfg formCfg = FormationCfg.Get(mSelectFormId);
		bool active = FormationMgr.Instance.IsFormActive(mSelectFormId);

		SetLabelText(txt_form_info_level, "Lv " + formCfg.level);

		SetLabelText(txt_form_info_desc, formCfg.desc);
		SetLabelText(txt_form_effect_desc, formCfg.effectsDesc);
		SetLabelText(txt_form_name_set, formCfg.name);

		// If the formation is already current, the tip shows TXT_FORM_ALREADY_SET. If it is
		// inactive, the tip shows its openLevel. Otherwise the set button replaces the tip.
		if (mSelectFormId == FormationMgr.Instance.CurFormId)
		{
			btn_set.SetActive(false);
			txt_form_tip.SetActive(true);
			SetLabelText(txt_form_tip, Utils.GetString(TXT_FORM_ALREADY_SET));
		}
		else if (!active)
		{
			btn_set.SetActive(false);
			txt_form_tip.SetActive(true);
			SetLabelText(txt_form_tip, Utils.GetString(TXT_FORM_ACTIVATE_IN_LEVEL, formCfg.openLevel));
		}
		else
		{
			btn_set.SetActive(true);
			txt_form_tip.SetActive(false);
		}

		// Moves slot i to the config's UI coordinates; formCfg.positions must not have more
		// entries than m_positions.
		for (int i = 0; i < formCfg.positions.Count; i++)
		{
			HeroPosition pos = formCfg.positions[i];
			m_positions[i].transform.localPosition = new Vector3((float)pos.uix, (float)pos.uiy);
		}

		fillFormPosHeads(mSelectFormId, active);
	}

	void fillFormUpgrade()
	{
		FormationCfg formCfg = FormationCfg.Get(mSelectFormId);
		SetLabelText(txt_level_cur, formCfg.level.ToString());
		// At max level the next-level row is hidden and its texts are emptied.
		if (formCfg.nextId != -1)
		{
			m_level.SetActive(true);
			FormationCfg next = FormationCfg.Get(formCfg.nextId);
			SetLabelText(txt_form_upgrade_effect_desc_next, next.effectsDesc);
			SetLabelText(txt_level_next, "Lv " + next.level);
		}
		else
		{
			m_level.SetActive(false);
			SetLabelText(txt_form_upgrade_effect_desc_next, string.Empty);
			SetLabelText(txt_level_next, string.Empty);
		}

		SetUISpriteName(m_form_icon_upgrade, formCfg.atlas, formCfg.sprite, false);
		SetLabelText(txt_level_cur, "Lv " + formCfg.level);
		SetLabelText(txt_form_name_upgrade, formCfg.name);
		SetLabelText(txt_form_upgrade_effect_desc_cur, formCfg.effectsDesc);
		fillItemInfo();
	}

	void fillItemInfo()
	{
		FormationCfg formCfg = FormationCfg.Get(mSelectFormId);
		// Returns before GetActiveForm for an inactive formation, so the item, money and exp
		// labels keep their earlier values.
		if (!FormationMgr.Instance.IsFormActive(mSelectFormId))
		{
			return;
		}

		int itemId = formCfg.upgradeItemId;
		mItemNum = ItemMgr.Instance.GetItemNum(itemId);

        ItemsCfg cfg = ItemsCfg.Get(itemId);
        SetUISpriteName(m_item_icon, cfg.iconAtlas, cfg.iconSprite, false);

		// Tapping the item icon opens that item's description panel.
		UIEventListener.Get(m_item_icon).onClick = OnClickItem;

		if (formCfg.nextId != -1)
		{
			ActiveForm form = FormationMgr.Instance.GetActiveForm(mSelectFormId);
			
			// Items needed is the missing exp divided by exp per item, rounded up. With exp 100,
			// form exp 30 and 20 per item, needExp is 70; 70 / 20 is 3 with remainder 10, so
			// needNumber is 4.
			int needExp = formCfg.exp - form.exp;
			int needNumber = needExp / formCfg.upgradeItemExp + (needExp % formCfg.upgradeItemExp > 0 ? 1 : 0);

			
			// Owning 5 items gives "4/5" in the normal color; owning 2 gives "2/2" in red,
			// spending every item held.
			if (needNumber <= mItemNum)
			{
				SetLabelText(txt_item_cost, needNumber + "/" + mItemNum, mInitTxtColor);
			}
			else
			{
				SetLabelText(txt_item_cost, mItemNum + "/" + mItemNum, Color.red);
			}
		}
		else
		{
			// At max level the label is "0/owned", so the money cost is 0 and OnClickUpgrade sends
			// no items.
			SetLabelText(txt_item_cost, "0/" + mItemNum);
		}

		// Both methods parse the label written just above, so they must run after it.
		fillCostMoney();
		fillFormExp();
	}

	void OnClickItem(GameObject go)
	{
		FormationCfg formCfg = FormationCfg.Get(mSelectFormId);
		int itemId = formCfg.upgradeItemId;
		ViewManager.GetInstance().ShowModalView<ItemDescPanel>(-1, itemId);
	}

	void fillCostMoney()
	{
		FormationCfg formCfg = FormationCfg.Get(mSelectFormId);

		// Cost is items to spend times moneyPerItem: "4/5" at 50 per item gives 200, shown in red
		// when it is above RoleMgr money.
		string[] items = GetLabelText(txt_item_cost).Split('/');
		int itemNum = int.Parse(items[0]);
		mNeedMoney = itemNum * formCfg.moneyPerItem;
		SetLabelText(txt_money_cost, mNeedMoney.ToString(),
			mNeedMoney <= RoleMgr.Instance.Money ? mInitTxtColor : Color.red);
	}

	void fillFormExp()
	{
		ActiveForm form = FormationMgr.Instance.GetActiveForm(mSelectFormId);
		FormationCfg formCfg = FormationCfg.Get(mSelectFormId);

		// At max level the label reads "0/0" and the bar is empty.
		if (formCfg.nextId == -1)
		{
			SetLabelText(txt_form_exp, "0/0");
			SetProgressBar(pgsb_exp, 0f);
		}
		else
		{
			string[] items = GetLabelText(txt_item_cost).Split('/');
			int itemNum = int.Parse(items[0]);
			// Continuing the example, 4 items at 20 exp add 80, so the bar shows (30 + 80) / 100 =
			// 1.1 and the label shows 30+80/100 with the gain in NGUI color tags.
			int expItem = itemNum * formCfg.upgradeItemExp;
			if (expItem > 0)
			{
				SetProgressBar(pgsb_exp, (float)(form.exp + expItem) / (float)formCfg.exp);
				SetLabelText(txt_form_exp, form.exp + "[00ff00]+" + expItem + "[ffffff]/" + formCfg.exp);
			}
			else
			{
				// With no items to spend, the bar and label show only the current exp.
				SetProgressBar(pgsb_exp, (float)form.exp / (float)formCfg.exp);
				SetLabelText(txt_form_exp, form.exp + "/" + formCfg.exp);
			}
		}
	}

	void fillFormPosHeads(int formId, bool active)
	{
		// For an inactive formation every slot is locked, and fillFormPosHead clears the drag,
		// drop and press handlers.
		if (!active)
		{
			for (int i = 0; i < m_positions.Length; i++)
			{
				fillFormPosHead(i + 1, 0, false);
			}
			return;
		}

		ActiveForm form = FormationMgr.Instance.GetActiveForm(formId);
		
        int count = 0;
		// Heroes fill positions 1, 2 and onward in list order, and a 0 id leaves its slot empty.
		// form.heroes must not outnumber m_positions.
		foreach (long heroId in form.heroes)
		{
			fillFormPosHead(count + 1, heroId, true);
            count++;
		}
	}

	/// <summary>
	/// battlePosition is 1-based. The method sets lock and info visibility, rebinds handlers,
	/// attaches heroId, and draws the BingZhongCfg icon, quality frame and head for the hero.
	/// </summary>
	void fillFormPosHead(int battlePosition, long heroId, bool active)
	{
		GBattlePosition gBattlePosition = m_positions[battlePosition - 1].GetComponent<GBattlePosition>();
		gBattlePosition.m_info.SetActive(active);
		gBattlePosition.m_lock.SetActive(!active);
		// Handlers are cleared or set on every slot, not just this one, so the last call decides
		// the drag state of all slots.
		if (!active)
		{
			for (int i = 0; i < m_positions.Length; i++)
			{
				UIEventListener.Get(m_positions[i]).onDrag = null;
				UIEventListener.Get(m_positions[i]).onDrop = null;
				UIEventListener.Get(m_positions[i]).onPress = null;
			}
			return;
		}

		for (int i = 0; i < m_positions.Length; i++)
		{
			UIEventListener.Get(m_positions[i]).onDrag = OnDragPos;
			UIEventListener.Get(m_positions[i]).onDrop = OnDropPos;
			UIEventListener.Get(m_positions[i]).onPress = OnPressPos;
		}

		// The drag, press and drop handlers read this id back, and 0 marks an empty slot.
		UIContext.Attach(gBattlePosition.gameObject, heroId);

		if (heroId == 0)
		{
			gBattlePosition.m_info.SetActive(false);
			return;
		}

		gBattlePosition.m_info.SetActive(true);

		HeroInfo heroInfo = HeroMgr.Instance.GetHero(heroId);
		HeroCfg heroCfg = HeroCfg.Get(heroInfo.TypeId);
		BingZhongCfg bingZhongCfg = BingZhongCfg.Get(heroCfg.bingZhongCfgId);
		HeroModelCfg heroModelCfg = HeroModelCfg.Get(heroCfg.modelId);

		SetUISpriteName(gBattlePosition.m_bingzhong, bingZhongCfg.iconAtlas, bingZhongCfg.iconSprite, false);
		SetUISpriteName(gBattlePosition.m_head_frame, HeroMgr.GetHeadFrameName(heroCfg.quality), false);
		SetUISpriteName(gBattlePosition.m_head, heroModelCfg.headAtlas, heroModelCfg.headSprite, false);
	}

	/// <summary>
	/// An empty slot cannot be dragged.
	/// </summary>
	void OnDragPos(GameObject go, Vector2 delta)
	{
		GBattlePosition gBattlePosition = go.GetComponent<GBattlePosition>();
		long heroId = UIContext.Get<long>(gBattlePosition.gameObject);
		if (heroId == 0)
		{
			return;
		}

		// The delta is scaled by the UI root's pixel size adjustment and divided by the slot's
		// scale, so the head follows the pointer in local units.
		Vector3 dragVector = delta;
		dragVector *= (float)ViewManager.GetInstance().uiRoot.pixelSizeAdjustment;
		gBattlePosition.m_info.transform.localPosition += (
			dragVector / gBattlePosition.gameObject.transform.localScale.x);
	}

	void OnPressPos(GameObject go, bool isPress)
	{
		GBattlePosition gBattlePosition = go.GetComponent<GBattlePosition>();
		long heroId = UIContext.Get<long>(gBattlePosition.gameObject);
		if (heroId == 0)
		{
			return;
		}

		// Press raises m_info's depth by 10 so the dragged head draws over the other slots;
		// release sets the depth back to 0 and snaps the head back into its slot.
		UIDepthAdjust depthAdjust = gBattlePosition.m_info.GetComponent<UIDepthAdjust>();
		if (isPress)
		{
			depthAdjust.SetDepthAdjust(10);
		}
		else
		{
			depthAdjust.SetDepthAdjust(0);
			gBattlePosition.m_info.transform.localPosition = Vector3.zero;
		}
	}

	void OnDropPos(GameObject goDrop, GameObject goDrag)
	{
		// The drag source must be a position slot that holds a hero; anything else is ignored.
		GBattlePosition gDragPos = goDrag.GetComponent<GBattlePosition>();
		if (gDragPos == null)
		{
			return;
		}
		
		long heroId = UIContext.Get<long>(gDragPos.gameObject);
		if (heroId == 0)
		{
			return;
		}
		
		int posDrag = getPositionInBattle(gDragPos);

		GBattlePosition gDropPos = goDrop.GetComponent<GBattlePosition>();
		long heroIdDrop = UIContext.Get<long>(gDropPos.gameObject);
		int posDrop = getPositionInBattle(gDropPos);

		// The two heads are swapped on screen first: the dragged hero goes to the drop slot, and
		// the drop slot's hero, possibly 0, goes to the drag slot. The manager is then given the
		// same 1-based positions.
		fillFormPosHead(posDrop, heroId, true);
		fillFormPosHead(posDrag, heroIdDrop, true);
		FormationMgr.Instance.SwapPositionInForm(mSelectFormId, posDrop, posDrag);
	}

	/// <summary>
	/// Returns the 1-based index of the slot, or 0 when it is not in m_positions.
	/// </summary>
	private int getPositionInBattle(GBattlePosition gBattlePosition)
	{
		for (int i = 0; i < m_positions.Length; i++)
		{
			if (gBattlePosition == m_positions[i].GetComponent<GBattlePosition>())
			{
				return i + 1;
			}
		}

		return 0;
	}

	/// <summary>
	/// The current formation changed, so grid markers and the set section are redrawn; the old and
	/// new ids are not used.
	/// </summary>
	void OnSetForm(int oldFormId, int newFormId)
	{
		fillFormGrids();
		fillFormSet();
	}

	void OnMoneyChanged(long money)
	{
		// Recomputes mNeedMoney and its label color against the new balance.
		fillCostMoney();
	}

	void OnItemChanged(int itemId, int num)
	{
		FormationCfg formCfg = FormationCfg.Get(mSelectFormId);
		// Redraws only when the upgrade section is visible and the changed item is the selected
		// formation's upgrade item.
		if (m_form_upgrade.activeSelf)
		{
			if (formCfg.upgradeItemId != itemId)
			{
				return;
			}
			fillFormUpgrade();
		}
	}

	/// <summary>
	/// Handles the upgrade form event.
	/// </summary>
	/// <param name="formId">Form identifier.</param>
	/// <param name="exp">增加的经验值</param>
	void OnUpgradeForm(int formId, int exp)
	{
		// Ignores events for a formation whose flag differs from the selected one's, and any event
		// while the upgrade section is hidden.
		if ((FormationCfg.Get(formId).flag != FormationCfg.Get(mSelectFormId).flag) ||
			!m_form_upgrade.activeSelf)
		{
			return;
		}

		// A higher config level on formId than on the current selection shows the success alert.
		if (FormationCfg.Get(mSelectFormId).level < FormationCfg.Get(formId).level)
		{
			AlertBox.Show(TXT_FORM_UPGRADE_SUCCESS);
		}

		// The selection moves to formId, so the grids and the upgrade section redraw for that id.
		mSelectFormId = formId;

		fillFormGrids();
		fillFormUpgrade();
	}

	/// generated method

	protected override void Awake()
	{
		base.Awake();
		// Each path must exist under this panel: Find returns null otherwise, and reading
		// .gameObject throws.
		btn_back = transform.Find("btn_back").gameObject;
		btn_set_on = transform.Find("buttons/btn_set_on").gameObject;
		btn_set_off = transform.Find("buttons/btn_set_off").gameObject;
		btn_upgrade_on = transform.Find("buttons/btn_upgrade_on").gameObject;
		btn_upgrade_off = transform.Find("buttons/btn_upgrade_off").gameObject;
		m_form_set = transform.Find("m_form_set").gameObject;
		btn_set = transform.Find("m_form_set/btn_set").gameObject;
		txt_form_info_desc = transform.Find("m_form_set/label/txt_form_info_desc").gameObject;
		txt_form_info_level = transform.Find("m_form_set/label/txt_form_info_level").gameObject;
		txt_form_name_set = transform.Find("m_form_set/label/txt_form_name_set").gameObject;
		txt_form_effect_desc = transform.Find("m_form_set/label/txt_form_effect_desc").gameObject;
		txt_form_tip = transform.Find("m_form_set/txt_form_tip").gameObject;
		// Slot order comes from the UIGameObjectList component, not from the grp_position names.
		m_positions = transform.Find("m_form_set/zhenneitouxiang/m_positions").gameObject.GetComponent<UIGameObjectList>().objects;
		m_positionsObj = transform.Find("m_form_set/zhenneitouxiang/m_positions").gameObject;
		grp_position_1 = View.AddComponentIfNotExist<GBattlePosition>(transform.Find("m_form_set/zhenneitouxiang/m_positions/grp_position_1").gameObject);
		grp_position_2 = View.AddComponentIfNotExist<GBattlePosition>(transform.Find("m_form_set/zhenneitouxiang/m_positions/grp_position_2").gameObject);
		grp_position_3 = View.AddComponentIfNotExist<GBattlePosition>(transform.Find("m_form_set/zhenneitouxiang/m_positions/grp_position_3").gameObject);
		grp_position_4 = View.AddComponentIfNotExist<GBattlePosition>(transform.Find("m_form_set/zhenneitouxiang/m_positions/grp_position_4").gameObject);
		m_form_grids = transform.Find("zuoce/m_form_grids").gameObject.GetComponent<UIGameObjectList>().objects;
		m_form_gridsObj = transform.Find("zuoce/m_form_grids").gameObject;
		grp_form_1 = View.AddComponentIfNotExist<GFormGrid>(transform.Find("zuoce/m_form_grids/grp_form_1").gameObject);
		grp_form_10 = View.AddComponentIfNotExist<GFormGrid>(transform.Find("zuoce/m_form_grids/grp_form_10").gameObject);
		grp_form_11 = View.AddComponentIfNotExist<GFormGrid>(transform.Find("zuoce/m_form_grids/grp_form_11").gameObject);
		grp_form_4 = View.AddComponentIfNotExist<GFormGrid>(transform.Find("zuoce/m_form_grids/grp_form_4").gameObject);
		grp_form_5 = View.AddComponentIfNotExist<GFormGrid>(transform.Find("zuoce/m_form_grids/grp_form_5").gameObject);
		grp_form_7 = View.AddComponentIfNotExist<GFormGrid>(transform.Find("zuoce/m_form_grids/grp_form_7").gameObject);
		grp_form_8 = View.AddComponentIfNotExist<GFormGrid>(transform.Find("zuoce/m_form_grids/grp_form_8").gameObject);
		grp_form_2 = View.AddComponentIfNotExist<GFormGrid>(transform.Find("zuoce/m_form_grids/grp_form_2").gameObject);
		grp_form_6 = View.AddComponentIfNotExist<GFormGrid>(transform.Find("zuoce/m_form_grids/grp_form_6").gameObject);
		grp_form_9 = View.AddComponentIfNotExist<GFormGrid>(transform.Find("zuoce/m_form_grids/grp_form_9").gameObject);
		grp_form_3 = View.AddComponentIfNotExist<GFormGrid>(transform.Find("zuoce/m_form_grids/grp_form_3").gameObject);
		m_form_upgrade = transform.Find("m_form_upgrade").gameObject;
		btn_upgrade = transform.Find("m_form_upgrade/btn_upgrade").gameObject;
		txt_form_upgrade_effect_desc_next = transform.Find("m_form_upgrade/kuang2/txt_form_upgrade_effect_desc_next").gameObject;
		m_item_icon = transform.Find("m_form_upgrade/kuang3/item/m_item_icon").gameObject;
		txt_form_exp = transform.Find("m_form_upgrade/kuang3/label/txt_form_exp").gameObject;
		txt_item_cost = transform.Find("m_form_upgrade/kuang3/label/txt_item_cost").gameObject;
		txt_money_cost = transform.Find("m_form_upgrade/kuang3/label/txt_money_cost").gameObject;
		pgsb_exp = transform.Find("m_form_upgrade/kuang3/pgsb_exp").gameObject;
		txt_form_upgrade_effect_desc_cur = transform.Find("m_form_upgrade/kuang1/txt_form_upgrade_effect_desc_cur").gameObject;
		m_level = transform.Find("m_form_upgrade/shangbbu/m_level").gameObject;
		txt_level_cur = transform.Find("m_form_upgrade/shangbbu/m_level/txt_level_cur").gameObject;
		txt_level_next = transform.Find("m_form_upgrade/shangbbu/m_level/txt_level_next").gameObject;
		txt_form_name_upgrade = transform.Find("m_form_upgrade/shangbbu/txt_form_name_upgrade").gameObject;
		m_form_icon_upgrade = transform.Find("m_form_upgrade/shangbbu/m_form_icon_upgrade").gameObject;

		// The panel registers with ViewManager only after all fields are bound.
		ViewManager.GetInstance().addView(this);
	}
}

/// <summary>
/// Orders formation ids with active formations first, then by ascending id within each group. For
/// example, 3 (inactive), 5 and 2 (both active) sort as 2, 5, 3.
/// </summary>
public sealed class FormCompare : IComparer<int>
{
	public int Compare(int x, int y)
	{
		bool xActive = FormationMgr.Instance.IsFormActive(x);
		bool yActive = FormationMgr.Instance.IsFormActive(y);
		if (xActive == yActive)
		{
			// When both ids have the same active state, subtracting them gives ascending order.
			return (x - y);
		}

		return xActive ? -1 : 1;
    }
}
