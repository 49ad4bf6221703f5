/*
 * A Unity view for editing a four-slot hero formation that was handed in from outside, then either
 * starting a Rob action or submitting it in Jtz mode. onShow takes a Param, unlocks slots 3 and 4
 * according to the player's own formation size, and draws the cards, formation name and zhanli.
 * Card clicks, drags, drops and presses change troops in mFormation through FormationMgr; what a
 * click does depends on mOperation, which the set-main-hero overlay switches. Hero picks go
 * through a modal HeroSelectPanel whose callback checks isValid, and the jiban list is built by
 * getJiban and then drawn by fillJiban.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Net;
using cfg;
using formation.msg;
using juntuan.msg;
using battlelogic;

public class OtherFormationPanel : View {
	/// <summary>
	/// The argument onShow needs; a null argument makes the panel hide itself at once.
	/// </summary>
	public class Param {
		public enum Mode {
			Rob,
			Jtz,
		}
		public Mode mode;
		public Formation formation;
	}

	/// <summary>
	/// Text ids passed to Utils.GetString and AlertBox.Show.
	/// </summary>
	private const int TXT_NO_MAJOR_SKILL = 136;
	private const int TXT_NO_JIBAN_ACTIVATED = 101;
	private const int HAVE_SAME_HERO = 305;
	private const int AT_LEAST_ONE_HERO = 307;

	// 阵容中没有武将
	private const int TXT_NO_HERO_IN_FORMATION = 435;

	// 你来晚了，矿都被抢走了
	private const int TXT_ROBBING_MINE_DISAPEAR = 438;

	/// <summary>
	/// SelectHero is the zero value, so a new panel starts in hero-selection state; SetMain holds
	/// while the main-hero overlay is open.
	/// </summary>
	enum Operation {
		SelectHero,
		SetMain,
	}

	private Operation mOperation;
	private Formation mFormation;
	private Param.Mode mMode;
	/// <summary>
	/// The 1-based slot last clicked, stored so the asynchronous OnSelectHeroFinished callback
	/// knows which slot to change.
	/// </summary>
	private int mOperationPos;

	private GameObject m_set_main_hero;
	/// <summary>
	/// Both maps are keyed by hero id and rebuilt from scratch by getJiban on each jiban-button
	/// click.
	/// </summary>
	private readonly Dictionary<long, HashSet<int>> mDicJibanActivated = new Dictionary<long, HashSet<int>>();
	private readonly Dictionary<long, List<int>> mDicJiban = new Dictionary<long, List<int>>();
	private GameObject m_mask_set_main_hero;
	private GameObject m_main_skill;
	private GameObject txt_main_skill_desc;
	private GameObject btn_back_main_hero;
	private GameObject btn_start_battle;
	private GameObject btn_ok;
	private GameObject txt_zhanli;
	private GameObject txt_form_name;
	private GameObject[] m_cards;
	private GameObject m_cardsObj;
	private GOtherFormationCard grp_wujiangwei_2;
	private GOtherFormationCard grp_wujiangwei_3;
	private GOtherFormationCard grp_wujiangwei_4;
	private GOtherFormationCard grp_wujiangwei_1;
	private GameObject m_lock_1;
	private GameObject m_lock_2;
	private GameObject btn_set_main_hero;
	private GameObject btn_set_form;
	private GameObject btn_check_jiban;
	private GameObject m_relationship;
	private GameObject btn_close_jiban;
	private GameObject scp_relationship;
	private GActivatedJibanCell m_cell;
	private GameObject btn_back;
	#region init

	/// <summary>
	/// Every card gets the same four handlers and tells itself apart through getPos; the overlay's
	/// mask and back button share one close handler.
	/// </summary>
	protected override void onInit() {
		layer = LAYER_DEFAULT;
		UIEventListener.Get(btn_back).onClick = OnClickBack;
		UIEventListener.Get(btn_set_main_hero).onClick = OnClickSetMainHero;
		UIEventListener.Get(m_mask_set_main_hero).onClick = OnClickMaskSetMainHero;
		UIEventListener.Get(btn_set_form).onClick = OnClickSetForm;
		UIEventListener.Get(btn_start_battle).onClick = OnClickStartBattle;
		UIEventListener.Get(btn_ok).onClick = OnClickOk;
		UIEventListener.Get(btn_check_jiban).onClick = OnClickJiban;
		UIEventListener.Get(btn_close_jiban).onClick = OnClickCloseJiban;
		UIEventListener.Get(btn_back_main_hero).onClick = OnClickMaskSetMainHero;
		for (int i = 0; i < m_cards.Length; i++) {
			UIEventListener.Get(m_cards[i]).onClick = OnClickCard;
			UIEventListener.Get(m_cards[i]).onDrag = OnDragCard;
			UIEventListener.Get(m_cards[i]).onDrop = OnDropCard;
			UIEventListener.Get(m_cards[i]).onPress = OnPressCard;
		}
	}
	#endregion

	#region OnDestroy
	/// <summary>
	/// Drops the FormSetPanel hide listener in case this panel is destroyed while FormSetPanel is
	/// still open.
	/// </summary>
	protected override void onDestroy() {
		ViewManager.GetInstance().RemoveOnHideEvent(typeof(FormSetPanel), OnHideFormSet);
	}
	#endregion
	#region show
	protected override void onShow(object param = null, Type childView = null) {
		if (param == null) {
			Hide();
			return;
		}

		Param p = (Param)param;
		mFormation = p.formation;
		mMode = p.mode;

		// The unlock count comes from the player's own formation, not mFormation. With heroNum 3,
		// lock 1 is hidden so slot 3 opens, while lock 2 stays and slot 4's hint is hidden.
		int heroNum = Singleton<FormationMgr>.Instance.GetFormation().heroNum;
		if (heroNum > 2) {
			m_lock_1.SetActive(false);
		} else {
			m_cards[2].GetComponent<GOtherFormationCard>().m_hint.SetActive(false);
		}
		if (heroNum > 3) {
			m_lock_2.SetActive(false);
		} else {
			m_cards[3].GetComponent<GOtherFormationCard>().m_hint.SetActive(false);
		}

		m_relationship.SetActive(false);
		m_set_main_hero.SetActive(false);
		// Resetting the label to "0" gives fillZhanli a parseable starting value, so the first
		// display animates up from zero.
		SetLabelText(txt_zhanli, "0");

		fillCards();
		fillFormName();
		fillZhanli();

		// Rob mode offers only the battle button and Jtz mode only the OK button.
		switch (mMode) {
			case Param.Mode.Rob:
				btn_start_battle.SetActive(true);
				btn_ok.SetActive(false);
				break;
			case Param.Mode.Jtz:
				btn_start_battle.SetActive(false);
				btn_ok.SetActive(true);
				break;
		}
	}
	#endregion
	protected override void onHide(Type childView = null) {
	}

	#region OnClickBack
	private void OnClickBack(GameObject go) {
		Singleton<AudioMgr>.Instance.PlayClickButton();
		Hide();
	}
	#endregion

	#region fillCards
	/// <summary>
	/// 填充指定位置的卡牌
	/// </summary>
	private void fillCard(int pos) {
		// Positions are 1-based, so slot pos lives at m_cards[pos - 1]. An empty slot shows its
		// hint and is attached with id 0; a filled one is attached with the hero id.
		GOtherFormationCard card = m_cards[pos - 1].GetComponent<GOtherFormationCard>();
		Troop troop = Singleton<FormationMgr>.Instance.GetTroopByPosition(mFormation, pos);

		if (troop == null) {
			// 可用
			card.m_card.SetActive(false);
			card.m_hint.SetActive(true);
			UIContext.Attach(card.gameObject, 0);
			// A new hint was just turned on, so all visible hints are restarted together.
			syncHint();
		} else {
			card.m_card.SetActive(true);
			card.m_hint.SetActive(false);

			HeroInfo hero = Singleton<HeroMgr>.Instance.GetHero(troop.heroId);
			View.SetLabelText(card.txt_name, hero.Name);
			View.SetLabelText(card.txt_level, hero.Level + "");

			HeroCfg heroCfg = HeroCfg.Get(hero.TypeId);
			HeroModelCfg heroModelCfg = HeroModelCfg.Get(heroCfg.modelId);

			// 兵种
			BingZhongCfg bingzhongCfg = BingZhongCfg.Get(heroCfg.bingZhongCfgId);
			View.SetUISpriteName(card.m_bingzhong, bingzhongCfg.iconAtlas, bingzhongCfg.iconSprite);

			// 英雄牌
			View.SetImagePath(card.m_hero_pic, heroModelCfg.card);

			// 边框
			View.SetUISpriteName(card.m_frame, HeroMgr.GetCardFrameName(heroCfg.quality));

			// 主武将标记
			card.m_main_mark.SetActive(troop.isMain);

			// Only the visibility of the skill name is set here; its text is written by
			// updateMainSkillInfo.
			switch (mOperation) {
				case Operation.SelectHero: {
						// 选择武将界面，显示出武将牌，但是主将技信息隐藏

						card.txt_main_skill_name.SetActive(false);
					}
					break;

				case Operation.SetMain: {
						// 主将技设置界面，显示主将技
						card.txt_main_skill_name.SetActive(true);
					}
					break;
			}
			UIContext.Attach(card.gameObject, troop.heroId);
		}
	}

	/// <summary>
	/// Always redraws exactly positions 1 to 4, whatever the current unlock state.
	/// </summary>
	private void fillCards() {
		for (int pos = 1; pos <= 4; ++pos) {
			fillCard(pos);
		}
	}
	#endregion

	#region OnClickCard
	private void OnClickCard(GameObject go) {
		int pos = getPos(go);

		// Slots 3 and 4 are gated by FunctionActivateMgr; when the check fails, the click is
		// ignored and mOperationPos is left as it was.
		if (pos == 3 && !Singleton<FunctionActivateMgr>.Instance.CheckThreeHeroLimit(true)) return;
		if (pos == 4 && !Singleton<FunctionActivateMgr>.Instance.CheckFourHeroLimit(true)) return;

		mOperationPos = pos;

		switch (mOperation) {
			case Operation.SelectHero: {
					// The filter hides every hero already in the formation plus every hero whose
					// TypeId is at or below EXP_CARD_MAX_ID. The slot's current hero is then
					// un-hidden and preselected, so the player can keep it or deselect it.
					Troop oldTroop = Singleton<FormationMgr>.Instance.GetTroopByPosition(mFormation, mOperationPos);

					HeroSelectArg arg = new HeroSelectArg();
					arg.includeLocked = true;
					arg.filterHeros = new HashSet<long>();
					foreach (Troop troop in mFormation.troops) {
						arg.filterHeros.Add(troop.heroId);
					}
					//散卡不许上阵
					foreach (HeroInfo herolist in Singleton<HeroMgr>.Instance.getAllList()) {
						if (herolist.TypeId <= Consts.EXP_CARD_MAX_ID) {
							arg.filterHeros.Add(herolist.Id);
						}					
					}
					if (oldTroop != null) {
						arg.filterHeros.Remove(oldTroop.heroId);
						arg.selectedHeros = new HashSet<long> { oldTroop.heroId };
					}

					arg.selectMax = 1;

					//默认为正常模式
					arg.mode = HeroSelectArg.Mode.Normal;

					// 根据情况设置筛选模式
					switch (mMode) {
						case Param.Mode.Rob:
							arg.mode = HeroSelectArg.Mode.Rob;
							// 排除掉已经死掉的武将
							arg.deadHeros = new HashSet<long>(Singleton<MineMgr>.Instance.ExploredMine.deadHeroes);
							break;
						case Param.Mode.Jtz:
							arg.mode = HeroSelectArg.Mode.Normal;
							// 排除掉已经死掉的武将
							arg.deadHeros = Singleton<JunTuanZhanMgr>.Instance.DeadHeros;
							break;
					}

					arg.onSelectFinished = OnSelectHeroFinished;
					// 弹出英雄选择界面
					ViewManager.GetInstance().ShowModalView<HeroSelectPanel>(-1, arg);
				}
				break;

			case Operation.SetMain: {
					// 设置为主武将
					Singleton<FormationMgr>.Instance.SetMainHeroByPosition(mFormation, mOperationPos);
					fillCards();
					updateMainSkillInfo();
				}
				break;
		}
	}
	#endregion

	#region OnDragCard
	/// <summary>
	/// Drag only moves the inner m_card of an occupied, unlocked slot. The delta is scaled by the
	/// UI root's pixel adjustment and divided by the card's x scale; for example, delta (10,0),
	/// adjustment 2 and scale 0.5 move it 40 local units.
	/// </summary>
	private void OnDragCard(GameObject go, Vector2 delta) {
		if (mOperation != Operation.SelectHero) return;
		int pos = getPos(go);

		// 只能激活的卡可以激活
		if (pos > Singleton<FormationMgr>.Instance.GetFormationMaxHeroNum()) {
			return;
		}

		Troop troop = Singleton<FormationMgr>.Instance.GetTroopByPosition(mFormation, pos);

		if (troop == null) {
			return;
		}

		Vector3 ded = delta;
		ded *= ViewManager.GetInstance().uiRoot.pixelSizeAdjustment;
		GOtherFormationCard card = go.GetComponent<GOtherFormationCard>();
		card.m_card.transform.localPosition += ded / go.transform.localScale.x;
	}
	#endregion

	#region OnDropCard
	/// <summary>
	/// Swaps slot positions directly on the troops. Dragging slot 1 onto an occupied slot 3 trades
	/// them, while dropping onto an empty slot just moves the hero and leaves slot 1 empty.
	/// </summary>
	private void OnDropCard(GameObject goDrop, GameObject goDrag) {
		if (mOperation != Operation.SelectHero) return;
		int posDrag = getPos(goDrag);
		int posDrop = getPos(goDrop);

		// 只能激活的卡可以激活
		int max = Singleton<FormationMgr>.Instance.GetFormationMaxHeroNum();
		if (posDrag > max || posDrop > max) {
			return;
		}

		Troop trDrag = Singleton<FormationMgr>.Instance.GetTroopByPosition(mFormation, posDrag);
		Troop trDrop = Singleton<FormationMgr>.Instance.GetTroopByPosition(mFormation, posDrop);

		if (trDrag == null) {
			// 不存在武将，退出
			return;
		}

		if (trDrop != null) {
			// 拖放的对象有武将
			trDrop.position = posDrag;
		}
		trDrag.position = posDrop;
		fillCards();
	}
	#endregion

	#region OnPressCard
	/// <summary>
	/// Pressing raises the card's depth by 10 so it draws above the others. Releasing restores the
	/// depth and snaps m_card back to zero, which undoes any offset the drag added.
	/// </summary>
	private void OnPressCard(GameObject go, bool isPress) {
		if (mOperation != Operation.SelectHero) return;
		int pos = getPos(go);

		// 只能激活的卡可以激活
		if (pos > Singleton<FormationMgr>.Instance.GetFormationMaxHeroNum()) {
			return;
		}

		Troop troop = Singleton<FormationMgr>.Instance.GetTroopByPosition(mFormation, pos);

		if (troop == null) {
			// 不存在武将，退出
			return;
		}

		GOtherFormationCard card = go.GetComponent<GOtherFormationCard>();
		UIDepthAdjust ad = card.m_card.GetComponent<UIDepthAdjust>();
		if (isPress) {
			ad.SetDepthAdjust(10);
		} else {
			ad.SetDepthAdjust(0);
			card.m_card.transform.localPosition = Vector3.zero;
		}
	}
	#endregion

	#region OnSelectHeroFinished
	/// <summary>
	/// An empty result means the player cleared the slot. Clearing a filled slot still goes through
	/// isValid, which refuses to remove the only remaining hero; clearing an empty slot skips the
	/// check.
	/// </summary>
	private void OnSelectHeroFinished() {
		List<HeroInfo> heros = HeroSelectPanel.GetAndResetSelected();

		if (heros.Count == 0) {
			// 没有选择武将，表示取消这个位置上的武将
			long heroId = 0L;
			foreach (Troop troop in mFormation.troops) {
				if (troop.position == mOperationPos) {
					heroId = troop.heroId;
					break;
				}
			}

			if (heroId > 0) {
				if (isValid(heroId, mOperationPos)) {
					Singleton<FormationMgr>.Instance.SetHeroByPosition(mFormation, mOperationPos, 0);
				}
			} else
				Singleton<FormationMgr>.Instance.SetHeroByPosition(mFormation, mOperationPos, 0);

		} else {
			// 设置武将
			HeroInfo hero = heros[0];
			if (isValid(hero.Id, mOperationPos)) {
				Singleton<FormationMgr>.Instance.SetHeroByPosition(mFormation, mOperationPos, hero.Id);
			}
		}

		// Cards and zhanli are redrawn even when validation refused the change.
		fillCards();
		fillZhanli();
	}
	#endregion

	#region getPos
	/// <summary>
	/// Returns the 1-based slot of the card object, or 0 if the object is not one of the cards.
	/// </summary>
	private int getPos(GameObject go) {
		for (int i = 0; i < m_cards.Length; i++) {
			if (go == m_cards[i]) {
				return i + 1;
			}
		}
		return 0;
	}
	#endregion

	#region OnClickSetMainHero
	private void OnClickSetMainHero(GameObject go) {
		m_set_main_hero.SetActive(true);
		mOperation = Operation.SetMain;
		updateMainSkillInfo();
	}
	#endregion

	#region updateMainSkillInfo
	/// <summary>
	/// txt_main_skill_desc is written only from the main troop; if no troop is main, the previous
	/// text stays.
	/// </summary>
	private void updateMainSkillInfo() {
		for (int pos = 1; pos <= m_cards.Length; ++pos) {
			Troop troop = Singleton<FormationMgr>.Instance.GetTroopByPosition(mFormation, pos);
			if (troop == null) {
				continue;
			}

			HeroInfo hero = Singleton<HeroMgr>.Instance.GetHero(troop.heroId);
			MainHeroSkillCfg mCfg = hero.GetMainSkill();

			GOtherFormationCard card = m_cards[pos - 1].GetComponent<GOtherFormationCard>();
			if (mCfg == null) {
				if (troop.isMain) {
					SetLabelText(txt_main_skill_desc, Utils.GetString(TXT_NO_MAJOR_SKILL, hero.Name));
				}

				card.txt_main_skill_name.SetActive(false);
				continue;
			} else {
				card.txt_main_skill_name.SetActive(true);
				SetLabelText(card.txt_main_skill_name, mCfg.name);
				if (troop.isMain)
					SetLabelText(txt_main_skill_desc, mCfg.desc);
			}
		}
	}
	#endregion

	#region OnClickMaskSetMainHero
	private void OnClickMaskSetMainHero(GameObject go) {
		m_set_main_hero.SetActive(false);
		mOperation = Operation.SelectHero;
		fillCards();
	}
	#endregion

	#region OnClickSetForm
	/// <summary>
	/// The panel hides itself and registers a one-shot listener that reactivates it once
	/// FormSetPanel closes; FormSetPanel works on the same mFormation object.
	/// </summary>
	private void OnClickSetForm(GameObject go) {
		gameObject.SetActive(false);
		ViewManager.GetInstance().AddOnHideEvent<FormSetPanel>(OnHideFormSet);
		ViewManager.GetInstance().ShowView<FormSetPanel>(-1, mFormation);
	}
	#endregion

	#region OnHideFormSet
	/// <summary>
	/// Unregisters itself first, so repeated FormSetPanel visits never stack listeners.
	/// </summary>
	private void OnHideFormSet(Type viewType) {
		ViewManager.GetInstance().RemoveOnHideEvent(viewType, OnHideFormSet);
		gameObject.SetActive(true);

		// Only the formation name is refreshed, since FormSetPanel is given the formation while
		// the cards stay as drawn.
		fillFormName();
	}
	#endregion

	#region fillFormName
	private void fillFormName() {
		FormationCfg cfg = FormationCfg.Get(mFormation.formId); 
		SetLabelText(txt_form_name, cfg.name);
	}
	#endregion

	#region fillZhanli
	/// <summary>
	/// Each hero's Zhanli is computed with extra effects applied against the hero and type ids of
	/// the whole formation. It is then reset with nulls so the shared HeroInfo objects no longer
	/// carry this formation's links.
	/// </summary>
	private void fillZhanli() {
		// 连携
		HashSet<long> heroIds = new HashSet<long>();
		HashSet<int> heroTypeIds = new HashSet<int>();

		foreach (Troop troop in mFormation.troops) {
			heroTypeIds.Add(troop.heroTypeId);
			heroIds.Add(troop.heroId);
		}

		int zhanli = 0;
		foreach (Troop troop in mFormation.troops) {
			HeroInfo hero = Singleton<HeroMgr>.Instance.GetHero(troop.heroId);
			hero.UpdateAllExtraEffects(heroTypeIds, heroIds);
			zhanli += hero.Zhanli;
			// 更新完，重新恢复成不影响连携的状态
			hero.UpdateAllExtraEffects(null, null);
		}

		// The old value is read back from the label, which onShow sets to "0" and later calls
		// leave holding a number.
		int oldZhanli = int.Parse(GetLabelText(txt_zhanli));

		// A change animates from the old to the new value and shows a tip with the difference; for
		// example, going from 1200 to 1500 shows +300.
		if (zhanli != oldZhanli) {
			StartCoroutine(Utils.NumberChange(
				oldZhanli, zhanli, 12, txt_zhanli, 0.05f));

			Utils.ShowPropChangeTip(new PropChangeContext { zhanli = zhanli - oldZhanli });
		} else
			SetLabelText(txt_zhanli, zhanli.ToString());
	}
	#endregion

	#region OnClickStartBattle
	/// <summary>
	/// Refuses an empty formation, otherwise hands the formation to MineMgr.Rob and leaves the
	/// panel open.
	/// </summary>
	private void OnClickStartBattle(GameObject go) {
		if (mFormation.troops.Count == 0) {
			AlertBox.Show(TXT_NO_HERO_IN_FORMATION);
			return;
		}

		Singleton<MineMgr>.Instance.Rob(mFormation);
	}
	#endregion

	#region OnClickOk
	private void OnClickOk(GameObject go) {
		if (mFormation.troops.Count == 0) {
			AlertBox.Show(TXT_NO_HERO_IN_FORMATION);
			return;
		}

		// The request is sent only in Jtz mode, but the panel hides in either mode once the
		// formation is non-empty.
		if (mMode == Param.Mode.Jtz) {
			// 发送设置阵容请求
			CJtzSetFormation req = new CJtzSetFormation();
			req.fenzuId = JuntuanDuizhanPanel.FenzuId;
			req.formation = mFormation;

			OnlineMgr.Ins.Send(req);
		}
		Hide();
	}
	#endregion

	#region OnClickJiban
	/// <summary>
	/// The total counts every jiban id of every troop's hero type, activated or not; the list opens
	/// only when it is non-zero.
	/// </summary>
	private void OnClickJiban(GameObject go) {
		getJiban();

		int num = 0;

		foreach (List<int> jibans in mDicJiban.Values) {
			num += jibans.Count;
		}

		if (num == 0) {
			AlertBox.Show(TXT_NO_JIBAN_ACTIVATED);
			return;
		}

		m_relationship.SetActive(true);
		fillJiban();
	}
	#endregion

	#region getJiban
	/// <summary>
	/// mDicJiban holds all jiban ids for the hero's type, sorted ascending so the display order is
	/// stable, while mDicJibanActivated holds the set returned for the hero id. Troops whose lookup
	/// returns null get no entry.
	/// </summary>
	private void getJiban() {
		mDicJibanActivated.Clear();
		mDicJiban.Clear();
		foreach (Troop troop in mFormation.troops) {
			HashSet<int> lst = Singleton<HeroMgr>.Instance.GetLianXie(troop.heroTypeId);
			if (lst != null) {
				mDicJiban[troop.heroId] = new List<int>(lst);
				mDicJiban[troop.heroId].Sort();
			}
			HashSet<int> set = Singleton<HeroMgr>.Instance.GetLianXie(troop.heroId, null, null);
			if (set != null) {
				mDicJibanActivated[troop.heroId] = set;
			}
		}
	}
	#endregion

	#region fillJiban
	private void fillJiban() {
		UIScrollPanel cSp = scp_relationship.GetComponent<UIScrollPanel>();
		cSp.Clear();
		cSp.ClearCache();
		// 伪首行，长度1像素
		GameObject first = cSp.MakeCell();
		GActivatedJibanCell cell1 = first.GetComponent<GActivatedJibanCell>();
		cSp.AddLast(first);
		cSp.ReRange();
		cell1.m_hero_jiban.gameObject.SetActive(false);

		// height grows downward, and each hero block takes count * 60 + 30 units. With heroes
		// holding 3 and 2 jibans, the blocks sit at 0 and -210, and height ends at -360.
		int height = 0;
		foreach (Troop troop in mFormation.troops) {
			if (!mDicJiban.ContainsKey(troop.heroId)) {
				continue;
			}
			GameObject objHeroJiban = Instantiate(cell1.m_hero_jiban.gameObject) as GameObject;
			objHeroJiban.transform.parent = cell1.m_hero_jiban.gameObject.transform.parent;
			objHeroJiban.transform.localScale = Vector3.one;
			objHeroJiban.transform.localPosition = new Vector3(0, height, 0);
			objHeroJiban.name = cell1.m_hero_jiban.gameObject.name;
			objHeroJiban.SetActive(true);
			// 一组武将的连携
			GHeroActivatedJiban cell2 = objHeroJiban.GetComponent<GHeroActivatedJiban>();

			HeroInfo heroInfo = Singleton<HeroMgr>.Instance.GetHero(troop.heroId);
			HeroCfg cHero = HeroCfg.Get(heroInfo.TypeId);
			HeroModelCfg cModel = HeroModelCfg.Get(cHero.modelId);
			View.SetUISpriteName(cell2.m_head, cModel.headAtlas, cModel.headSprite);
			// 边框
			View.SetUISpriteName(cell2.m_head_frame, HeroMgr.GetHeadFrameName(cHero.quality));
			View.SetLabelText(cell2.txt_hero_name, heroInfo.Name);

			List<int> sorted = mDicJiban[troop.heroId];
			height -= sorted.Count * 60 + 30;

			// The background is 10 units shorter than the block, which leaves a gap between
			// heroes.
			cell2.m_jiban_bg.GetComponent<UISprite>().height = sorted.Count * 60 + 30 - 10;

			//每个人的连携
			cell2.m_jiban.gameObject.SetActive(false);
			// Inside a block, each jiban row is placed 60 units below the previous one, starting
			// at 0.
			int heightJiban = 0;
			foreach (int id in sorted) {
				GameObject objJiban = Instantiate(cell2.m_jiban.gameObject) as GameObject;

				objJiban.transform.parent = cell2.m_jiban.gameObject.transform.parent;
				objJiban.transform.localScale = Vector3.one;
				objJiban.name = cell2.m_jiban.gameObject.name;
				objJiban.SetActive(true);

				//设置坐标
				objJiban.transform.localPosition = new Vector3(0, heightJiban, 0);
				heightJiban -= 60;

				//设置值
				GJibanInfo cell3 = objJiban.GetComponent<GJibanInfo>();
				HeroLianXieCfg cJiban = HeroLianXieCfg.Get(id);
				View.SetLabelText(cell3.txt_jiban_name, cJiban.name);
				bool act = false;
				if (mDicJibanActivated.ContainsKey(troop.heroId)) {
					act = mDicJibanActivated[troop.heroId].Contains(id);
				}
				// Activated jibans get the orange colour with an outline; inactive ones get the
				// muted colour without one.
				View.SetLabelText(cell3.txt_jiban_desc, cJiban.desc + "\r\n" + cJiban.effect, act ? new Color(0.992F, 0.62F, 0.165F, 1f) : new Color(0.714F, 0.62F, 0.467F, 1f), act ? UILabel.Effect.Outline : UILabel.Effect.None);

				if (act) {
					// An activated jiban shows exactly one marker, the permanent one or the
					// formation one; an inactive jiban shows neither.
					bool isForever = Singleton<HeroMgr>.Instance.IsActiveForever(troop.heroId, id);

					cell3.m_activated_forever.SetActive(isForever);
					cell3.m_activated_formation.SetActive(!isForever);
				} else {
					cell3.m_activated_forever.SetActive(false);
					cell3.m_activated_formation.SetActive(false);
				}

			}
		}

		//调整剪切板
		Vector3 size = first.GetComponent<BoxCollider>().size;
		Vector3 center = first.GetComponent<BoxCollider>().center;
		center.y = (160 + height) * 0.5f;
		size.y = -height;
		first.GetComponent<BoxCollider>().size = size;
		first.GetComponent<BoxCollider>().center = center;
	}
	#endregion

	#region OnClickCloseJiban
	private void OnClickCloseJiban(GameObject go) {
		m_relationship.SetActive(false);
	}
	#endregion

	/// <summary>
	/// 判断武将是否可以添加到指定位置上
	/// </summary>
	private bool isValid(long heroId, int pos) {
		// Troops are checked in list order. Finding this hero in another slot returns true at
		// once, which skips any later same-type check; another slot with the same hero type shows
		// HAVE_SAME_HERO. The hero already sitting in this slot as the formation's only troop
		// shows AT_LEAST_ONE_HERO.
		HeroInfo playerHero = Singleton<HeroMgr>.Instance.GetHero(heroId);

		foreach (Troop troop in mFormation.troops) {
			if (troop.position != pos) {
				if (troop.heroId == heroId) {
					// 武将已经在别的位置，可用
					return true;
				}
				if (troop.heroTypeId == playerHero.TypeId) {
					AlertBox.Show(HAVE_SAME_HERO);
					return false;
				}
			} else {
				if (heroId == troop.heroId && mFormation.troops.Count == 1) {
					// 武将已经在该位置，并且阵容不允许为空
					AlertBox.Show(AT_LEAST_ONE_HERO);
					return false;
				}
			}
		}
		return true;
	}
	/// <summary>
	/// 提示动效设置
	/// </summary>
	private void syncHint() {
		// Resets the alpha animation of every visible hint, so they pulse in step after one is
		// switched on.
		foreach (GameObject go in m_cards) {
			GOtherFormationCard card = go.GetComponent<GOtherFormationCard>();
			if (!card) {
				continue;
			}
			if (card.m_hint.activeSelf) {
				card.m_hint.GetComponent<UIAlphaAnimation>().Reset();
			}
		}
	}

	/// <summary>
	/// Caches child objects by their hierarchy paths, takes the card list from the UIGameObjectList
	/// on m_cards, and registers the view with ViewManager.
	/// </summary>
	protected override void Awake() {
		base.Awake();
		m_set_main_hero = transform.Find("m_set_main_hero").gameObject;
		m_mask_set_main_hero = transform.Find("m_set_main_hero/m_mask_set_main_hero").gameObject;
		m_main_skill = transform.Find("m_set_main_hero/m_main_skill").gameObject;
		txt_main_skill_desc = transform.Find("m_set_main_hero/m_main_skill/txt_main_skill_desc").gameObject;
		btn_back_main_hero = transform.Find("m_set_main_hero/pre/btn_back_main_hero").gameObject;
		btn_start_battle = transform.Find("info/btn_start_battle").gameObject;
		btn_ok = transform.Find("info/btn_ok").gameObject;
		txt_zhanli = transform.Find("info/total_force/txt_zhanli").gameObject;
		txt_form_name = transform.Find("info/txt_form_name").gameObject;
		m_cards = transform.Find("m_cards").gameObject.GetComponent<UIGameObjectList>().objects;
		m_cardsObj = transform.Find("m_cards").gameObject;
		grp_wujiangwei_2 = View.AddComponentIfNotExist<GOtherFormationCard>(transform.Find("m_cards/grp_wujiangwei_2").gameObject);
		grp_wujiangwei_3 = View.AddComponentIfNotExist<GOtherFormationCard>(transform.Find("m_cards/grp_wujiangwei_3").gameObject);
		grp_wujiangwei_4 = View.AddComponentIfNotExist<GOtherFormationCard>(transform.Find("m_cards/grp_wujiangwei_4").gameObject);
		grp_wujiangwei_1 = View.AddComponentIfNotExist<GOtherFormationCard>(transform.Find("m_cards/grp_wujiangwei_1").gameObject);
		m_lock_1 = transform.Find("m_cards/locks/m_lock_1").gameObject;
		m_lock_2 = transform.Find("m_cards/locks/m_lock_2").gameObject;
		btn_set_main_hero = transform.Find("anniuqu/btn_set_main_hero").gameObject;
		btn_set_form = transform.Find("anniuqu/btn_set_form").gameObject;
		btn_check_jiban = transform.Find("anniuqu/btn_check_jiban").gameObject;
		m_relationship = transform.Find("m_relationship").gameObject;
		btn_close_jiban = transform.Find("m_relationship/btn_close_jiban").gameObject;
		scp_relationship = transform.Find("m_relationship/scp_relationship").gameObject;
		m_cell = View.AddComponentIfNotExist<GActivatedJibanCell>(transform.Find("m_relationship/scp_relationship/panel/m_cell").gameObject);
		btn_back = transform.Find("pre/btn_back").gameObject;
		ViewManager.GetInstance().addView(this);
	}

}
