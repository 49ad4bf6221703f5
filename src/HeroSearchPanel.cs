/*
 * Drives the hero-recruit screen: three search options, a confirm box for multi-pulls, an
 * auto-scrolling ad strip with page dots, and a results view that animates one or ten recruited
 * cards. Clicking a search label stores its config id in mCurId; that id then decides the pull
 * count, the cost shown and the failure message. After a pull, HeroSearchEvent.OnSearchHeros fires
 * and the results are built from HeroSearchMgr.ListHeros. For a single card, or for a card clicked
 * in the ten-card grid, HeroInfoPanel is opened, and its show and hide callbacks put the results
 * view back. onShow subscribes to the game events and starts the ad coroutine; onHide undoes both
 * and cancels the countdown timer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using battlelogic;
public class HeroSearchPanel : View
{
	/// <summary>
	/// Config id of the selected search option, read from the label's UIContext. It is reset to 0
	/// on show, so until a label is clicked no branch keyed on an id matches.
	/// </summary>
	int mCurId;
	bool mCanCloseCardInfo;
	/// <summary>
	/// Set once the single-card animation has opened HeroInfoPanel, so the next click on the result
	/// mask closes the whole results view.
	/// </summary>
	bool mCanCloseResult;
	int mCurAdIndex;
	/// <summary>
	/// Time of the last change of ad page, whether scrolled by the user or by the timer; scrollAds
	/// waits until 5 seconds have passed since it.
	/// </summary>
	float mLastScrollTime;
	/// <summary>
	/// Guards OnCloseConfirmBox so repeated clicks start only one hide animation; openConfirmBox
	/// clears it.
	/// </summary>
	bool mHidingComfirm;
	readonly HashSet<int> mSetShowNewCardEffect = new HashSet<int>();
	/// <summary>
	/// String-table ids passed to Utils.GetString and AlertBox.
	/// </summary>
	const int TXT_EXCEED_HERO_LIMIT = 47;
	const int TXT_NOT_ENOUGH_MONEY = 48;
	const int TXT_NOT_ENOUGH_HISTORY = 49;
	const int TXT_NOT_ENOUGH_RMB_CAPTION = 50;
	const int TXT_NOT_ENOUGH_RMB_CONTENT = 51;
	const int TXT_NOT_ENOUGH_ITEM = 52;
	/// <summary>
	/// Number words are looked up as TXT_NUMBER_0 + n, so a free count of 3 reads string id 56; the
	/// entries must sit in consecutive ids.
	/// </summary>
	const int TXT_NUMBER_0 = 53;
	const int TXT_FREE_TIME = 64;
	const int TXT_CAN_SEARCH_TIME = 65;
	const int TXT_NUMBER = 66;
	const int TXT_TONG_DESC = 67;
	const int TXT_YIN_DESC = 68;
	const int TXT_BAOSHI_DESC = 69;
	const int TXT_JUNGONG_DESC = 70;
	const int TXT_NEXT_N_GET_TOP_CARD = 103;
	const int TXT_THIS_TIME_GET_TOP_CARD = 104;
	/// <summary>
	/// Fraction of the card mask removed per second; from 1 to 0 this takes about 1 / 1.08 ≈ 0.93
	/// seconds.
	/// </summary>
	const float REMOVE_MASK_SPEED = 1.08f;
	/// <summary>
	/// Handle of the one-second repeating countdown timer, where 0 means no timer is running.
	/// </summary>
	private int mTimerId;

	GameObject btn_back;
	GameObject m_main;
	GHeroSearchComfirmBox m_confirm;
	GameObject m_confirm_mask;
	GameObject[] m_dots;
	GameObject m_dotsObj;
	GDot m_dot_1;
	GDot m_dot_2;
	GDot m_dot_3;
	GameObject[] m_selects;
	GameObject m_selectsObj;
	GSearchLabel m_copper;
	GSearchLabel m_silver;
	GSearchLabel m_gem;
	GameObject m_results;
	GameObject m_ten_effect;
	GameObject btn_result_back;
	GameObject m_card;
	GameObject m_card_effect;
	GSearchResultCard m_one_card;
	GameObject pgsb_card_mask;
	GameObject[] m_cards;
	GameObject m_cardsObj;
	GSearchResultCard m_card1;
	GSearchResultCard m_card2;
	GSearchResultCard m_card3;
	GSearchResultCard m_card4;
	GSearchResultCard m_card5;
	GSearchResultCard m_card6;
	GSearchResultCard m_card7;
	GSearchResultCard m_card8;
	GSearchResultCard m_card9;
	GSearchResultCard m_card10;
	GameObject m_resultmask;
	GameObject scp_contents;
	GameObject m_cell;

	protected override void onInit ()
	{
		// UIEventListener.Get attaches a listener, and assigning onClick replaces any earlier
		// handler rather than adding to it.
		UIEventListener.Get (btn_back).onClick = OnClickBack;
		UIEventListener.Get (btn_result_back).onClick = OnCloseResult;
		UIEventListener.Get (m_resultmask).onClick = OnCloseCardInfo;
		
		// Each search label carries its config id through UIContext. The m_selects order fixes the
		// mapping: 0 copper, 1 silver, 2 gem. Later code reads index 2 as the gem option.
		UIContext.Attach (m_selects [0], cfg.Consts.SEARCH_TONGPAI_ID);
		UIContext.Attach (m_selects [1], cfg.Consts.SEARCH_YINPAI_ID);
		UIContext.Attach (m_selects [2], cfg.Consts.SEARCH_BAOSHI_ID);
		UIEventListener.Get (m_selects [0].GetComponent<GSearchLabel> ().m_toggle).onClick = OnClickSearchLabel;
		UIEventListener.Get (m_selects [1].GetComponent<GSearchLabel> ().m_toggle).onClick = OnClickSearchLabel;
		UIEventListener.Get (m_selects [2].GetComponent<GSearchLabel> ().m_toggle).onClick = OnClickSearchLabel;
		
		UIEventListener.Get (m_confirm.btn_one_at_a_time).onClick = OnClickOneAtATime;
		UIEventListener.Get (m_confirm.btn_ten_at_a_time).onClick = OnClickTenAtATime;
		UIEventListener.Get (m_confirm_mask).onClick = OnCloseConfirmBox;
		UIEventListener.Get (m_confirm.btn_close_confirm).onClick = OnCloseConfirmBox;
		
		// Every grid card shares OnClickCard, which tells cards apart by the hero id attached in
		// fillResult.
		for (int i = 0; i < m_cards.Length; i++) {
			UIEventListener.Get (m_cards [i]).onClick = OnClickCard;
		}
		
		UIScrollPanel scrollPanel = scp_contents.GetComponent<UIScrollPanel> ();
		scrollPanel.ScrollView.momentumAmount = 50;
		scrollPanel.Clear ();
		// Four cells are built and the last repeats AD_1. When scrolling reaches that copy, Update
		// snaps back to cell 0, so the loop looks seamless.
		GameObject go = scrollPanel.MakeCell ();
		scrollPanel.AddLast (go);
		View.SetUISpriteName (go, cfg.Consts.SEARCH_PANEL_AD_1);
		go = scrollPanel.MakeCell ();
		scrollPanel.AddLast (go);
		View.SetUISpriteName (go, cfg.Consts.SEARCH_PANEL_AD_2);
		go = scrollPanel.MakeCell ();
		scrollPanel.AddLast (go);
		View.SetUISpriteName (go, cfg.Consts.SEARCH_PANEL_AD_3);
		go = scrollPanel.MakeCell ();
		scrollPanel.AddLast (go);
		View.SetUISpriteName (go, cfg.Consts.SEARCH_PANEL_AD_1);
		scrollPanel.ReRange ();

		mHidingComfirm = false;
	}
	
	protected override void onDestroy ()
	{
		// Also removes the HeroInfoPanel callbacks here, in case this view is destroyed while one
		// is still registered.
		ViewManager.GetInstance ().RemoveOnHideEvent (typeof(HeroInfoPanel), OnHeroInfoPanelHide);
		ViewManager.GetInstance ().RemoveOnShowEvent (typeof(HeroInfoPanel), OnHeroInfoPanelShow);
	}
	
	protected override void onPrepare (object param = null)
	{
	}

	protected override void onShow (object param = null, System.Type childView = null)
	{
		Singleton<AudioMgr>.Instance.PlayUIAppear ();
		
		// Each handler added here is removed in onHide, so repeated show and hide cycles never
		// register a handler twice.
		HeroSearchEvent.OnSearchHeros += OnSearchHeros;
		HeroSearchEvent.OnFreeTimeChanged += OnFreeTimeChanged;
		ItemEvent.itemChangedEvent += OnItemChanged;
		RoleEvent.yuanbaoChanged += OnYuanbaoChanged;
		HeroSearchEvent.OnYuanBaoSearchTimesChanged += OnYuanBaoSearchTimesChanged;

		m_results.SetActive (false);
		m_confirm.gameObject.SetActive (false);
		mCurId = 0;

		mCurAdIndex = 0;
		mLastScrollTime = Time.time;
		mTimerId = 0;
		
		// Resets the ad strip to its first page before the dots are drawn for index 0.
		scp_contents.GetComponent<UIScrollPanel> ().MoveTo (0);
		StartCoroutine (scrollAds ());
		fillDots ();
		fillCurrency ();
		fillSearchLabels ();
	}

	protected override void onHide (System.Type childView = null)
	{
		// Cancels the gem countdown first, so timeCounter cannot run against a hidden panel.
		if (mTimerId != 0) {
			TimeUtil.CancelCall (mTimerId);
			mTimerId = 0;
		}
		HeroSearchEvent.OnSearchHeros -= OnSearchHeros;
		HeroSearchEvent.OnFreeTimeChanged -= OnFreeTimeChanged;
		ItemEvent.itemChangedEvent -= OnItemChanged;
		RoleEvent.yuanbaoChanged -= OnYuanbaoChanged;
		HeroSearchEvent.OnYuanBaoSearchTimesChanged -= OnYuanBaoSearchTimesChanged;
		// Stops scrollAds and any running card animation; onShow starts scrollAds again.
		StopAllCoroutines ();
		mSetShowNewCardEffect.Clear ();
	}

	void OnClickBack (GameObject go)
	{
		PlayClick ();
		Hide ();
	}

	void fillSearchLabels ()
	{
		fillSearchLabel (cfg.Consts.SEARCH_TONGPAI_ID, m_selects [0].GetComponent<GSearchLabel> ());
		fillSearchLabel (cfg.Consts.SEARCH_YINPAI_ID, m_selects [1].GetComponent<GSearchLabel> ());
		fillSearchLabel (cfg.Consts.SEARCH_BAOSHI_ID, m_selects [2].GetComponent<GSearchLabel> ());
		// Runs after the per-label fill because fillSearchLabel always hides the countdown; this
		// call shows it again for the gem option when a free pull is still pending.
		updateBaoshiFreeStatus ();
	}

	void fillSearchLabel (int id, GSearchLabel gSearchLabel)
	{
		cfg.SearchHeroCfg searchCfg = cfg.SearchHeroCfg.Get (id);
		// The free badge starts visible only for options whose config grants free pulls, and then
		// follows the player's actual remaining free count.
		gSearchLabel.m_Free.SetActive (searchCfg.freeTime > 0);
		gSearchLabel.m_free_left_time.SetActive (false);
		if (searchCfg.freeTime > 0) {
			int freeTime = Singleton<HeroSearchMgr>.Instance.GetFreeTime (id);
			gSearchLabel.m_Free.SetActive (freeTime > 0);
			if (freeTime > 0) {
				View.SetLabelText (gSearchLabel.txt_free, Utils.GetString (TXT_FREE_TIME, Utils.GetString (TXT_NUMBER_0 + freeTime)));
			}
		}
		View.SetLabelText (gSearchLabel.txt_desc, searchCfg.desc);
		int searchTime = getSearchTime (id);
		// Shows the number of pulls the player can afford, in green when at least one and in red
		// at zero.
		View.SetLabelText (gSearchLabel.txt_times, Utils.GetString (TXT_CAN_SEARCH_TIME, searchTime), searchTime > 0 ? Color.green : Color.red);
	}

	/// <summary>
	/// Switches the gem label between a countdown to the next free pull and a free badge. It also
	/// starts or stops the one-second timer that calls back into this method, and refills the open
	/// confirm box whenever the state changes.
	/// </summary>
	void updateBaoshiFreeStatus ()
	{
		GSearchLabel gSearchLabel = m_selects [2].GetComponent<GSearchLabel> ();
		// NextFreeLeftTime is an absolute Time.time value; subtracting the current time gives the
		// seconds remaining, truncated to whole seconds.
		int nextGetFreeTime = (int)(Singleton<HeroSearchMgr>.Instance.NextFreeLeftTime - Time.time);
		if (nextGetFreeTime <= 0) {
			gSearchLabel.m_free_left_time.SetActive (false);
			int leftTime = 1;
			gSearchLabel.m_Free.SetActive (leftTime > 0);
			if (leftTime > 0) {
				View.SetLabelText (gSearchLabel.txt_free, Utils.GetString (TXT_FREE_TIME, Utils.GetString (TXT_NUMBER_0 + leftTime)));
			}
			// Only a running timer means the state has just changed from counting down to free, so
			// the confirm box is refilled once and not on every call.
			if (mTimerId != 0) {
				TimeUtil.CancelCall (mTimerId);
				mTimerId = 0;
				if (m_confirm.gameObject.activeSelf) {
					fillComfirmBox (2);
				}
			}
		} else {
			gSearchLabel.m_free_left_time.SetActive (true);
			View.SetLabelText (gSearchLabel.txt_next_free_left_time, Utils.GetTimeString (nextGetFreeTime));

			// Starts the repeating timer only once; later ticks only update the countdown text.
			if (mTimerId == 0) {
				mTimerId = TimeUtil.RepeatCall (1, 1, timeCounter);
				if (m_confirm.gameObject.activeSelf) {
					fillComfirmBox (2);
				}
			}
		}
	}

	void timeCounter (object[] args)
	{
		updateBaoshiFreeStatus ();
	}

	void OnClickOneAtATime (GameObject go)
	{
		PlayClick ();
		// A single pull needs at least one affordable pull and room in the hero roster; otherwise
		// processCannotSearch explains which check failed.
		if (getSearchTime (mCurId) >= 1 && !isExceedHeroLimit ()) {
			Singleton<HeroSearchMgr>.Instance.SearchHeros (mCurId, 1);
			// When the tutorial hook is set, it is notified and waits for HeroInfoPanel to close
			// so it can move to its next step.
			if (IntroductionEvent.onClickSearch != null) {
				IntroductionEvent.onClickSearch ();
				ViewManager.Ins.AddOnHideEvent<HeroInfoPanel> (OnHideHeroInfoPanel);
			}
		} else {
			processCannotSearch ();
		}
	}

	void OnHideHeroInfoPanel (System.Type type)
	{
		// One-shot: the handler removes itself before notifying the tutorial.
		ViewManager.Ins.RemoveOnHideEvent (type, OnHideHeroInfoPanel);
		if (IntroductionEvent.onShowCloseSearch != null) {
			IntroductionEvent.onShowCloseSearch ();
		}
	}

	void OnClickTenAtATime (GameObject go)
	{
		PlayClick ();
		int searchTime = getSearchTime (mCurId);
		// The gem ten-pull has its own config id, with its own price and affordability count;
		// other options pull ten under the same id.
		if (mCurId == cfg.Consts.SEARCH_BAOSHI_ID) {
			searchTime = getSearchTime (cfg.Consts.SEARCH_BAOSHI_TEN_ID);
		}
		// Closes any previous results before the new pull. Passing null skips the click sound.
		OnCloseResult (null);
		if (searchTime >= 10 && !isExceedHeroLimit ()) {
			if (mCurId == cfg.Consts.SEARCH_BAOSHI_ID) {
				Singleton<HeroSearchMgr>.Instance.SearchHeros (cfg.Consts.SEARCH_BAOSHI_TEN_ID, 10);
			} else {
				Singleton<HeroSearchMgr>.Instance.SearchHeros (mCurId, 10);
			}
		} else {
			processCannotSearch ();
		}
	}

	void OnCloseConfirmBox (GameObject go)
	{
		if (mHidingComfirm) {
			return;
		}
		m_confirm.gameObject.transform.localScale = Vector3.one;
		Utils.StartConroutine (Utils.HidePopupWindow (m_confirm.gameObject));
		mHidingComfirm = true;

		if (IntroductionEvent.onCloseSearch != null) {
			IntroductionEvent.onCloseSearch ();
		}
	}

	bool isExceedHeroLimit ()
	{
		// The roster counts as full when the owned hero count reaches HeroNumMax, so a pull is
		// refused even if the pull would add only one hero.
		return Singleton<HeroMgr>.Instance.GetAll ().Count >= Singleton<RoleMgr>.Instance.HeroNumMax;
	}

	void processCannotSearch ()
	{
		if (isExceedHeroLimit ()) {
			AlertBox.Show (TXT_EXCEED_HERO_LIMIT);
		} else {
			cfg.SearchHeroCfg searchCfg = cfg.SearchHeroCfg.Get (mCurId);
			// Options with no item cost fail on their currency type: 0 money, 2 history, 1 premium
			// currency with a prompt that opens the shop. Any other type shows nothing.
			if (searchCfg.itemId == -1) {
				switch (searchCfg.consumeType) {
				case 0:
					AlertBox.Show (TXT_NOT_ENOUGH_MONEY);
					break;
				case 2:
					AlertBox.Show (TXT_NOT_ENOUGH_HISTORY);
					break;
				case 1:
					MessageBox.Show (Utils.GetString (TXT_NOT_ENOUGH_RMB_CONTENT), showShopPanel);
					break;
				}
			} else {
				// Item-cost options name the missing item in the alert.
				AlertBox.Show (TXT_NOT_ENOUGH_ITEM, cfg.ItemsCfg.Get (searchCfg.itemId).name);
			} 
		}
	}

	void showShopPanel ()
	{
		ShowChildView<ShopPanel> (-1, null, false);
	}

	void OnFreeTimeChanged (int id, int num)
	{
		updateFreeTime ();
		updateSearchTime ();
	}

	/// <summary>
	/// Finds which label was clicked, then routes it. A free pull, or a non-gem option with fewer
	/// than ten affordable pulls, goes straight to a single pull. Otherwise the confirm box opens
	/// to choose one or ten, unless the roster is full.
	/// </summary>
	void OnClickSearchLabel (GameObject go)
	{
		PlayClick ();
		// idx stays 0 if no label matches the clicked object.
		int idx = 0;
		for (int i = 0; i < m_selects.Length; i++) {
			if (m_selects [i].GetComponent<GSearchLabel> ().m_toggle == go) {
				idx = i;
				mCurId = UIContext.Get<int> (m_selects [i]);
				break;
			}
		}
		int freeTime = Singleton<HeroSearchMgr>.Instance.GetFreeTime (mCurId);
		if (freeTime > 0) {
			OnClickOneAtATime (null);
		} else {
			int searchTime = getSearchTime (mCurId);
			if (searchTime < 10 && mCurId != cfg.Consts.SEARCH_BAOSHI_ID) {
				OnClickOneAtATime (null);
			} else {
				if (isExceedHeroLimit ()) {
					processCannotSearch ();
				} else {
					openConfirmBox (idx);
				}
			}
		}
	}

	void openConfirmBox (int idx)
	{
		// Scale is reset in case a hide animation stopped partway through and left the box shrunk.
		m_confirm.gameObject.transform.localScale = Vector3.one;
		mHidingComfirm = false;
		StartCoroutine (Utils.ShowPopupWindow (m_confirm.gameObject));
		fillComfirmBox (idx);
	}

	void fillComfirmBox (int idx)
	{
		// Shows only the icon and title at idx; this assumes m_titles is at least as long as
		// m_icons.
		for (int i = 0; i < m_confirm.m_icons.Length; i++) {
			m_confirm.m_icons [i].SetActive (i == idx);
			m_confirm.m_titles [i].SetActive (i == idx);
		}
		m_confirm.txt_hint.SetActive (false);
		m_confirm.m_this_time_free.SetActive (false);
		m_confirm.m_search_one_need.SetActive (true);
		if (mCurId == cfg.Consts.SEARCH_BAOSHI_ID) {
			m_confirm.txt_hint.SetActive (true);
			// Pulls left until the top card. With 3 gem pulls done, 9 - 3 % 10 = 6 and the hint
			// reads "next 6". With 9 or 19 done, the result is 0 and the hint reads "this time".
			int times = Mathf.Abs (9 - Singleton<HeroSearchMgr>.Instance.YuanBaoSearchTimes % 10);
			if (times == 0) {
				View.SetLabelText (m_confirm.txt_hint, Utils.GetString (TXT_THIS_TIME_GET_TOP_CARD));
			} else {
				View.SetLabelText (m_confirm.txt_hint, Utils.GetString (TXT_NEXT_N_GET_TOP_CARD, times));
			}
			// When the free-pull time has passed, the single-pull price is swapped for a "free"
			// marker.
			if (Singleton<HeroSearchMgr>.Instance.NextFreeLeftTime - Time.time <= 0) {
				m_confirm.m_this_time_free.SetActive (true);
				m_confirm.m_search_one_need.SetActive (false);
			}
			View.SetLabelText (m_confirm.txt_need_one, cfg.SearchHeroCfg.Get (cfg.Consts.SEARCH_BAOSHI_ID).consumeNum.ToString ());
			// The ten-pull price is the per-pull price of the ten-pull config multiplied by 10.
			View.SetLabelText (m_confirm.txt_need_ten, (cfg.SearchHeroCfg.Get (cfg.Consts.SEARCH_BAOSHI_TEN_ID).consumeNum * 10).ToString ());

			if (Singleton<IntroductionMgr>.Instance.DisplaySearchIntroduction ()) {
				if (IntroductionEvent.showStartSearchView != null) {
					IntroductionEvent.showStartSearchView ();
				}
			}
		} else {
			// Copper and silver pulls cost one token each, so the prices shown are fixed at 1 and
			// 10.
			View.SetLabelText (m_confirm.txt_need_one, "1");
			View.SetLabelText (m_confirm.txt_need_ten, "10");
		}
		updateCurrency ();
	}

	void OnSearchHeros ()
	{
		// Hides the main view and the back button until the result animation finishes. Labels and
		// the countdown are refreshed because the pull spent currency or free pulls.
		mSetShowNewCardEffect.Clear ();
		m_results.SetActive (true);
		m_main.SetActive (false);
		btn_result_back.SetActive (false);
		fillResults ();
		fillSearchLabels ();
		updateBaoshiFreeStatus ();
	}
	
	void OnCloseResult (GameObject go)
	{
		if (go != null) {
			PlayClick ();
		}
		m_main.SetActive (true);
		m_results.SetActive (false);
		resetCardInfo ();
	}

	void OnCloseCardInfo (GameObject go)
	{
		// Each mask click first handles closing the card info, then closing the result, if its
		// flag is set.
		if (mCanCloseCardInfo) {
			resetCardInfo ();
			mCanCloseCardInfo = false;
			btn_result_back.SetActive (true);
		}
		if (mCanCloseResult) {
			OnCloseResult (null);
			mCanCloseResult = false;
		}
	}

	void resetCardInfo ()
	{
		StopCoroutine ("tenShowInfo");
		StopCoroutine ("showInfo");
		// Removes any leftover SpringPosition tween, so it cannot pull the card away from the
		// origin after the reset.
		if (m_one_card.gameObject.GetComponent<SpringPosition> () != null) {
			Destroy (m_one_card.gameObject.GetComponent<SpringPosition> ());
		}
		View.SetImagePath (m_one_card.m_CardPic, "", false);
		m_one_card.gameObject.transform.localPosition = Vector3.zero;
		m_one_card.gameObject.SetActive (false);
	}
	
	void fillResult (GSearchResultCard gSearchResultCard, long heroId)
	{
		HeroInfo heroInfo = Singleton<HeroMgr>.Instance.GetHero (heroId);
		cfg.HeroCfg heroCfg = cfg.HeroCfg.Get (heroInfo.TypeId);
		cfg.HeroModelCfg modelCfg = cfg.HeroModelCfg.Get (heroCfg.modelId);
		for (int i = 0; i < gSearchResultCard.m_stars.Length; i++) {
			// Stars with index up to quality are lit, so quality 2 lights three stars.
			gSearchResultCard.m_stars [i].SetActive (i <= heroCfg.quality);
		}
		View.SetLabelText (gSearchResultCard.txt_name, heroCfg.name);
		View.SetImagePath (gSearchResultCard.m_CardPic, modelCfg.card);
		View.SetImagePath (gSearchResultCard.m_CardBg, modelCfg.background);
		cfg.BingZhongCfg bingZhongCfg = cfg.BingZhongCfg.Get (heroCfg.bingZhongCfgId);
		View.SetUISpriteName (gSearchResultCard.m_Bingzhong, bingZhongCfg.iconAtlas, bingZhongCfg.iconSprite);
		View.SetUISpriteName (gSearchResultCard.m_frame, HeroMgr.GetCardFrameName (heroCfg.quality));
		View.SetLabelText (gSearchResultCard.txt_bingke_level, cfg.BingKeCfg.Get (heroCfg.bingKe).levelDesc);
		gSearchResultCard.txt_bingke_level.SetActive (false);
		View.SetLabelText (gSearchResultCard.txt_level, "1");
		// Stores the hero id on the card for OnClickCard. The card stays disabled until
		// tenCardsAnimation enables it.
		UIContext.Attach (gSearchResultCard.gameObject, heroId);
		View.EnableButton (gSearchResultCard.gameObject, false);
		// Only quality 4 gets the gold glow and quality 3 the silver glow; other qualities get
		// neither.
		gSearchResultCard.m_gold_card_effect.SetActive (heroCfg.quality == 4);
		gSearchResultCard.m_silver_card_effect.SetActive (heroCfg.quality == 3);
	}
	
	void fillResults ()
	{
		List<long> heroIds = Singleton<HeroSearchMgr>.Instance.ListHeros;
		// Collects each distinct card image once and queues it as a cached asset bundle, so a
		// duplicated hero is loaded only once.
		HashSet<string> modelResources = new HashSet<string> ();
		foreach (long heroId in heroIds) {
			HeroInfo heroInfo = Singleton<HeroMgr>.Instance.GetHero (heroId);
			cfg.HeroCfg heroCfg = cfg.HeroCfg.Get (heroInfo.TypeId);
			cfg.HeroModelCfg modelCfg = cfg.HeroModelCfg.Get (heroCfg.modelId);
			modelResources.Add (modelCfg.card);
		}
		foreach (string resource in modelResources) {
			LoadTask task = new LoadTask ();
			task.resource = resource;
			task.type = LoadTask.ResType.AssetBundle;
			task.cache = true;
			Singleton<LoadMgr>.Instance.Load (task);
		}
		int num = heroIds.Count;
		// Exactly one hero uses the single-card reveal. Any other count fills every grid slot from
		// heroIds[i], so the list must hold at least m_cards.Length ids.
		if (num == 1) {
			PlayGetOneHero ();

			m_one_card.gameObject.SetActive (true);
			m_cardsObj.SetActive (false);
			fillResult (m_one_card, heroIds [0]);
			// The glow effects set by fillResult are turned off for the single card.
			m_one_card.m_gold_card_effect.SetActive (false);
			m_one_card.m_silver_card_effect.SetActive (false);
			m_ten_effect.SetActive (false);

			StartCoroutine (oneCardAnimation ());
		} else {
			m_one_card.gameObject.SetActive (false);
			pgsb_card_mask.SetActive (false);
			m_card_effect.SetActive (false);
			m_cardsObj.SetActive (false);
			for (int i = 0; i < m_cards.Length; i++) {
				fillResult (m_cards [i].GetComponent<GSearchResultCard> (), heroIds [i]);
			}
			StartCoroutine (tenCardsAnimation ());
		}
	}
	
	IEnumerator tenCardsAnimation ()
	{
		Singleton<AudioMgr>.Instance.PlayDrawCards ();
		
		Utils.ResetEffect (m_ten_effect);
		m_ten_effect.SetActive (true);
		// Waits for the draw effect to play before showing the grid and making it clickable.
		yield return new WaitForSeconds (4.2f);
		
		m_ten_effect.SetActive (false);
		btn_result_back.SetActive (true);
		m_cardsObj.SetActive (true);
		for (int i = 0; i < m_cards.Length; i++) {
			View.EnableButton (m_cards [i], true);
		}
	}

	IEnumerator oneCardAnimation ()
	{		
		m_one_card.gameObject.SetActive (true);
		pgsb_card_mask.SetActive (true);
		View.SetProgressBar (pgsb_card_mask, 1);
		Utils.ResetEffect (m_card_effect);
		// The flash effect and the mask removal run in parallel with this coroutine; the info
		// panel opens after 1 second, while the mask is still near its end.
		StartCoroutine (Utils.FlickEffect (new GameObject[]{m_card_effect}, 2));
		
		StartCoroutine (removeMask (pgsb_card_mask, REMOVE_MASK_SPEED));
		
		yield return new WaitForSeconds (1);
		// Both callbacks are registered before ShowView so that the show event is not missed.
		ViewManager.GetInstance().AddOnShowEvent<HeroInfoPanel>(OnHeroInfoPanelShow);
		ViewManager.GetInstance().AddOnHideEvent<HeroInfoPanel>(OnHeroInfoPanelHide);
		ViewManager.GetInstance().ShowView<HeroInfoPanel> (200, Singleton<HeroMgr>.Instance.GetHero (Singleton<HeroSearchMgr>.Instance.ListHeros [0]));
		mCanCloseResult = true;
	}

	void OnHeroInfoPanelShow (System.Type type)
	{
		// One-shot: hides the revealed card once the info panel covers it.
		ViewManager.GetInstance ().RemoveOnShowEvent (typeof(HeroInfoPanel), OnHeroInfoPanelShow);
		m_one_card.gameObject.SetActive (false);
	}

	void OnHeroInfoPanelHide (System.Type type)
	{
		ViewManager.GetInstance ().RemoveOnHideEvent (typeof(HeroInfoPanel), OnHeroInfoPanelHide);
		// After a multi-pull the grid comes back and the back button reappears; after a single
		// pull the whole results view closes.
		if (Singleton<HeroSearchMgr>.Instance.ListHeros.Count > 1) {
			resetCardInfo ();
			foreach (GameObject go in m_cards) {
				go.SetActive (true);
			}
			mCanCloseCardInfo = false;
			btn_result_back.SetActive (true);
		} else {
			OnCloseResult (null);
			mCanCloseResult = false;
		}
	}

	void OnClickCard (GameObject go)
	{
		long heroId = UIContext.Get<long> (go);
		// Fills the single-card slot with the chosen hero and hides the grid while the info panel
		// is open; OnHeroInfoPanelHide restores the grid.
		fillResult (m_one_card, heroId);
		foreach (GameObject card in m_cards) {
			card.SetActive (false);
		}
		btn_result_back.SetActive (false);
		ViewManager.GetInstance ().ShowView<HeroInfoPanel> (200, Singleton<HeroMgr>.Instance.GetHero (heroId));
		ViewManager.GetInstance().AddOnHideEvent<HeroInfoPanel>(OnHeroInfoPanelHide);
	}
	
	IEnumerator removeMask (GameObject pgsb, float speed)
	{
		float cur = 1;
		while (cur > 0) {
			// Shrinks the mask at a frame-rate-independent rate; the last step can go below 0
			// before the loop ends and the mask is hidden.
			cur -= speed * Time.deltaTime;
			View.SetProgressBar (pgsb, cur);
			yield return true;
		}
		pgsb.SetActive (false);
	}
	
	/// <summary>
	/// Returns how many pulls the player can afford now, free pulls included, using integer
	/// division. An unhandled consumeType falls through to 0.
	/// </summary>
	int getSearchTime (int searchId)
	{
		long freeTime = Singleton<HeroSearchMgr>.Instance.GetFreeTime (searchId);
		cfg.SearchHeroCfg searchCfg = cfg.SearchHeroCfg.Get (searchId);
		if (searchCfg.itemId == -1) {
			switch (searchCfg.consumeType) {
			case 0:
				// Money of 250 at 100 per pull with 1 free pull gives 1 + 2 = 3.
				return (int)freeTime + (int)(Singleton<RoleMgr>.Instance.Money / searchCfg.consumeNum);
			case 1:
				if (searchId == cfg.Consts.SEARCH_BAOSHI_ID) {
					// Takes the count from the ten-pull config, adds one if a free pull is ready,
					// then adds the single pulls that the premium currency left after cost *
					// ten-pull price can buy. For example, cost 11, balance 3000, ten-pull price
					// 250 and single price 300 give 11 + (3000 - 2750) / 300 = 11.
					int cost = getSearchTime (cfg.Consts.SEARCH_BAOSHI_TEN_ID);
					if (Singleton<HeroSearchMgr>.Instance.NextFreeLeftTime - Time.time <= 0) {
						cost += 1;
					}
					return cost + (int)freeTime + (Singleton<RoleMgr>.Instance.Yuanbao - cost * cfg.SearchHeroCfg.Get (cfg.Consts.SEARCH_BAOSHI_TEN_ID).consumeNum) / searchCfg.consumeNum;
				} else {
					// Rounds down to a multiple of ten: 350 currency at 10 per pull gives 35,
					// which becomes 30.
					return (int)freeTime + Singleton<RoleMgr>.Instance.Yuanbao / searchCfg.consumeNum / 10 * 10;
				}
			}
		} else {
			return (int)freeTime + Singleton<ItemMgr>.Instance.GetItemNum (searchCfg.itemId);
		}
		return 0;
	}
	
	void OnItemChanged (int itemId, int num)
	{
		// Items 1 and 2 are the copper and silver tokens shown by updateCurrency; other item
		// changes cannot affect this panel.
		if (itemId == 1 || itemId == 2) {
			updateCurrency ();
			updateSearchTime ();
		}
	}
	
	void fillCurrency ()
	{
		updateCurrency ();
	}
	
	void OnYuanbaoChanged (int num)
	{
		updateSearchTime ();
		updateCurrency ();
	}
	
	void updateSearchTime ()
	{
		foreach (GameObject go in m_selects) {
			GSearchLabel gSearchLabel = go.GetComponent<GSearchLabel> ();
			int id = UIContext.Get<int> (gSearchLabel.gameObject);
			int searchTime = getSearchTime (id);
			View.SetLabelText (gSearchLabel.txt_times, Utils.GetString (TXT_CAN_SEARCH_TIME, searchTime), searchTime > 0 ? Color.green : Color.red);
		}
	}
	
	void updateCurrency ()
	{
		int num = Singleton<ItemMgr>.Instance.GetItemNum (1);
		// The prefixes are NGUI colour tags, white when the player holds any and red at zero.
		View.SetLabelText (m_copper.GetComponent<GSearchLabel> ().txt_currency_num, (num > 0 ? "[ffffff]" : "[ff0000]") + Utils.GetString (TXT_NUMBER, num));
		num = Singleton<ItemMgr>.Instance.GetItemNum (2);
		View.SetLabelText (m_silver.GetComponent<GSearchLabel> ().txt_currency_num, (num > 0 ? "[ffffff]" : "[ff0000]") + Utils.GetString (TXT_NUMBER, num));
		cfg.SearchHeroCfg searchCfg = cfg.SearchHeroCfg.Get (cfg.Consts.SEARCH_BAOSHI_ID);
		// Premium currency turns red when it is below the price of a single gem pull rather than
		// at zero.
		View.SetLabelText (m_gem.GetComponent<GSearchLabel> ().txt_currency_num, (Singleton<RoleMgr>.Instance.Yuanbao >= searchCfg.consumeNum ? "[ffffff]" : "[ff0000]") + Utils.GetString (TXT_NUMBER, Singleton<RoleMgr>.Instance.Yuanbao));
		
		// The confirm box's owned count follows the selected option; when mCurId is 0 the label is
		// left as it was.
		if (mCurId == cfg.Consts.SEARCH_TONGPAI_ID) {
			View.SetLabelText (m_confirm.txt_own, Singleton<ItemMgr>.Instance.GetItemNum (1).ToString ());
		} else if (mCurId == cfg.Consts.SEARCH_YINPAI_ID) {
			View.SetLabelText (m_confirm.txt_own, Singleton<ItemMgr>.Instance.GetItemNum (2).ToString ());
		} else if (mCurId == cfg.Consts.SEARCH_BAOSHI_ID) {
			View.SetLabelText (m_confirm.txt_own, Singleton<RoleMgr>.Instance.Yuanbao.ToString ());
		}
	}
	
	void updateFreeTime ()
	{
		foreach (GameObject go in m_selects) {
			GSearchLabel gSearchLabel = go.GetComponent<GSearchLabel> ();
			int searchId = UIContext.Get<int> (gSearchLabel.gameObject);
			// Options without free pulls in their config are skipped, so their badge state set by
			// fillSearchLabel stays.
			if (cfg.SearchHeroCfg.Get (searchId).freeTime == 0) {
				continue;
			}
			int freeTime = Singleton<HeroSearchMgr>.Instance.GetFreeTime (searchId);
			gSearchLabel.m_Free.SetActive (freeTime > 0);
			if (freeTime > 0) {
				View.SetLabelText (gSearchLabel.txt_free, Utils.GetString (TXT_FREE_TIME, Utils.GetString (TXT_NUMBER_0 + freeTime)));
			}
		}
	}

	IEnumerator scrollAds ()
	{
		UIScrollPanel scrollPanel = scp_contents.GetComponent<UIScrollPanel> ();
		// Snapshot of the cells at start, used to find the position of the next page.
		List<GameObject> listCell = new List<GameObject> (scrollPanel.ListCell);
		while (true) {
			yield return new WaitForSeconds (5);
			float deltaTime = Time.time - mLastScrollTime;
			// A manual scroll or page change updates mLastScrollTime, which delays the
			// auto-advance until 5 seconds after it.
			if (deltaTime < 5) {
				yield return new WaitForSeconds (5 - deltaTime);
			}
			// Skips this cycle while a spring animation is still moving the strip.
			if (scrollPanel.ScrollView.GetComponent<SpringPanel> ().enabled) {
				continue;
			}
			// Springs so that cell mCurAdIndex + 1 is centred; Update wraps the index back to 0
			// once the repeated last cell is reached.
			SpringPanel.Begin (scrollPanel.ScrollView.gameObject, -listCell [mCurAdIndex + 1].transform.localPosition, 13f);
		}
	}
	
	void Update ()
	{
		int curAdIndex = getCurAdIndex ();
		if (curAdIndex != mCurAdIndex) {
			// Reaching index m_dots.Length means the duplicate first ad is showing; jumping to 0
			// shows the same image, so the wrap cannot be seen.
			if (curAdIndex == m_dots.Length) {
				curAdIndex = 0;
				UIScrollPanel scrollPanel = scp_contents.GetComponent<UIScrollPanel> ();
				scrollPanel.MoveTo (0);
			}
			mCurAdIndex = curAdIndex;
			mLastScrollTime = Time.time;
			fillDots ();
		}
	}
	
	int getCurAdIndex ()
	{
		UIScrollPanel scrollPanel = scp_contents.GetComponent<UIScrollPanel> ();
		LinkedList<GameObject> list = scrollPanel.ListCell;
		float localPosX = scrollPanel.ScrollView.gameObject.transform.localPosition.x;
		int idx = 0;
		foreach (GameObject go in list) {
			// A cell is current when the panel's offset cancels the cell's x within 3 units. While
			// the strip is between cells, no cell matches and the previous index is kept.
			if (Mathf.Abs (localPosX + go.transform.localPosition.x) < 3) {
				return idx;
			}
			idx++;
		}
		return mCurAdIndex;
	}
	
	void fillDots ()
	{
		for (int i = 0; i < m_dots.Length; i++) {
			GDot gDot = m_dots [i].GetComponent<GDot> ();
			gDot.m_dot_on.SetActive (i == mCurAdIndex);
			gDot.m_dot_off.SetActive (i != mCurAdIndex);
		}
	}

	void PlayClick ()
	{
		Singleton<AudioMgr>.Instance.PlayClickButton ();
	}
	
	void PlayGetOneHero ()
	{
		Singleton<AudioMgr>.Instance.PlayHeroGet ();
	}

	void OnYuanBaoSearchTimesChanged ()
	{
		// Same hint rule as in fillComfirmBox, applied when the gem pull count changes during a
		// visit.
		m_confirm.txt_hint.SetActive (false);
		if (mCurId == cfg.Consts.SEARCH_BAOSHI_ID) {
			m_confirm.txt_hint.SetActive (true);
			int times = Mathf.Abs (9 - Singleton<HeroSearchMgr>.Instance.YuanBaoSearchTimes % 10);
			if (times == 0) {
				View.SetLabelText (m_confirm.txt_hint, Utils.GetString (TXT_THIS_TIME_GET_TOP_CARD));
			} else {
				View.SetLabelText (m_confirm.txt_hint, Utils.GetString (TXT_NEXT_N_GET_TOP_CARD, times));
			}
		}
	}

	protected override void Awake ()
	{
		base.Awake ();
		// The paths must match the prefab hierarchy; Find returns null on a mismatch, and the
		// .gameObject access then throws.
		btn_back = transform.Find ("GameObject/btn_back").gameObject;
		m_main = transform.Find ("middle_panel/m_main").gameObject;
		m_confirm = View.AddComponentIfNotExist<GHeroSearchComfirmBox> (transform.Find ("middle_panel/m_main/m_confirm").gameObject);
		m_confirm_mask = transform.Find ("middle_panel/m_main/m_confirm_mask").gameObject;
		m_dotsObj = transform.Find ("middle_panel/m_main/m_dots").gameObject;
		// The dots, labels and cards arrays take their order from the UIGameObjectList components,
		// and onInit and the index checks rely on that order.
		m_dots = m_dotsObj.GetComponent<UIGameObjectList> ().objects;
		m_dot_1 = View.AddComponentIfNotExist<GDot> (transform.Find ("middle_panel/m_main/m_dots/m_dot_1").gameObject);
		m_dot_2 = View.AddComponentIfNotExist<GDot> (transform.Find ("middle_panel/m_main/m_dots/m_dot_2").gameObject);
		m_dot_3 = View.AddComponentIfNotExist<GDot> (transform.Find ("middle_panel/m_main/m_dots/m_dot_3").gameObject);
		m_selectsObj = transform.Find ("middle_panel/m_main/m_selects").gameObject;
		m_selects = m_selectsObj.GetComponent<UIGameObjectList> ().objects;
		m_copper = View.AddComponentIfNotExist<GSearchLabel> (transform.Find ("middle_panel/m_main/m_selects/m_copper").gameObject);
		m_silver = View.AddComponentIfNotExist<GSearchLabel> (transform.Find ("middle_panel/m_main/m_selects/m_silver").gameObject);
		m_gem = View.AddComponentIfNotExist<GSearchLabel> (transform.Find ("middle_panel/m_main/m_selects/m_gem").gameObject);
		m_results = transform.Find ("middle_panel/m_results").gameObject;
		m_ten_effect = transform.Find ("middle_panel/m_results/m_ten_effect").gameObject;
		btn_result_back = transform.Find ("middle_panel/m_results/back/btn_result_back").gameObject;
		m_card = transform.Find ("middle_panel/m_results/m_card").gameObject;
		m_card_effect = transform.Find ("middle_panel/m_results/m_card/effect/m_card_effect").gameObject;
		m_one_card = View.AddComponentIfNotExist<GSearchResultCard> (transform.Find ("middle_panel/m_results/m_card/m_one_card").gameObject);
		pgsb_card_mask = transform.Find ("middle_panel/m_results/m_card/pgsb_card_mask").gameObject;
		m_cardsObj = transform.Find ("middle_panel/m_results/m_cards").gameObject;
		m_cards = m_cardsObj.GetComponent<UIGameObjectList> ().objects;
		m_card1 = View.AddComponentIfNotExist<GSearchResultCard> (transform.Find ("middle_panel/m_results/m_cards/m_card1").gameObject);
		m_card2 = View.AddComponentIfNotExist<GSearchResultCard> (transform.Find ("middle_panel/m_results/m_cards/m_card2").gameObject);
		m_card3 = View.AddComponentIfNotExist<GSearchResultCard> (transform.Find ("middle_panel/m_results/m_cards/m_card3").gameObject);
		m_card4 = View.AddComponentIfNotExist<GSearchResultCard> (transform.Find ("middle_panel/m_results/m_cards/m_card4").gameObject);
		m_card5 = View.AddComponentIfNotExist<GSearchResultCard> (transform.Find ("middle_panel/m_results/m_cards/m_card5").gameObject);
		m_card6 = View.AddComponentIfNotExist<GSearchResultCard> (transform.Find ("middle_panel/m_results/m_cards/m_card6").gameObject);
		m_card7 = View.AddComponentIfNotExist<GSearchResultCard> (transform.Find ("middle_panel/m_results/m_cards/m_card7").gameObject);
		m_card8 = View.AddComponentIfNotExist<GSearchResultCard> (transform.Find ("middle_panel/m_results/m_cards/m_card8").gameObject);
		m_card9 = View.AddComponentIfNotExist<GSearchResultCard> (transform.Find ("middle_panel/m_results/m_cards/m_card9").gameObject);
		m_card10 = View.AddComponentIfNotExist<GSearchResultCard> (transform.Find ("middle_panel/m_results/m_cards/m_card10").gameObject);
		m_resultmask = transform.Find ("middle_panel/m_results/m_resultmask").gameObject;
		scp_contents = transform.Find ("scp_contents").gameObject;
		m_cell = transform.Find ("scp_contents/panel/m_cell").gameObject;
		// Registers the panel with ViewManager after all child references are resolved.
		ViewManager.GetInstance ().addView (this);
	}
}
