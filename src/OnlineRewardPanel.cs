/*
 * Dialog showing the rewards, the countdown and the claim button for OnlineRewardMgr's next online
 * reward. Awake finds child objects by path and registers the view, and onInit wires the clicks.
 * onShow subscribes to OnlineRewardEvent, fills everything and plays the popup animation, and
 * onHide unsubscribes. Each timer tick refreshes the label and the button. Claiming sends
 * CGetOnlineAward; the manager handles the SOnlineReward reply and raises onRewardChanged, which
 * closes this panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using cfg;
using online.msg;

public class OnlineRewardPanel : View {
	/// <summary>
	/// Set while the close animation runs so further taps don't start another one; cleared again in
	/// onShow.
	/// </summary>
	private bool mHiding;

	private UnityEngine.GameObject m_main;

	private UnityEngine.GameObject btn_get;

	private UnityEngine.GameObject txt_remainTime;

	/// <summary>
	/// Reward slots in UIGameObjectList order; UpdateAll fills them in order from the drop list and
	/// hides the rest. Example: 2 drops and 3 slots leave the third slot hidden.
	/// </summary>
	private UnityEngine.GameObject[] m_rewards;

	private UnityEngine.GameObject m_rewardsObj;

	private GOnlineRewardCell grp_reward_1;

	private GOnlineRewardCell grp_reward_2;

	private GOnlineRewardCell grp_reward_3;

	protected override void onInit() {
		layer = LAYER_DIALOG;
		// A tap anywhere on the panel's root object closes it with the hide animation.
		UIEventListener.Get(gameObject).onClick=OnClickHide;
		UIEventListener.Get(btn_get).onClick=OnClickGet;
	}

	protected override void onShow(object param=null, Type childView=null) {
		// These subscriptions are removed in onHide; keeping the pair matched stops a re-shown
		// panel from getting each event twice.
		OnlineRewardEvent.onRemainTimeChanged+=onRemainTimeChanged;
		OnlineRewardEvent.onRewardChanged+=onRewardChanged;
		UpdateAll();
		// Scale is set to one before the popup animation, so every show starts from the same
		// scale.
		m_main.transform.localScale=UnityEngine.Vector3.one;
		StartCoroutine(Utils.ShowPopupWindow(m_main));
		mHiding=false;
	}

	protected override void onHide(Type childView=null) {
		OnlineRewardEvent.onRemainTimeChanged-=onRemainTimeChanged;
		OnlineRewardEvent.onRewardChanged-=onRewardChanged;
		// Stops a popup or hide animation still running when the panel is hidden.
		StopAllCoroutines();
	}

	protected override void onDestroy() {
	}

	private void UpdateAll() {
		SetLabelText(txt_remainTime, Utils.GetTimeString(Singleton<OnlineRewardMgr>.Instance.RemainTime));
		OnlineRewardCfg onlineRewardCfg = OnlineRewardCfg.Get(Singleton<OnlineRewardMgr>.Instance.NextRewardId);
		// Expands the current reward's drop id into one description per item, which drive the
		// slots below.
		List<ItemMgr.ItemDescInfo> dropDetailInfo = Singleton<ItemMgr>.Instance.GetDropDetailInfo(onlineRewardCfg.dropId);
		for (int i = 0, count = m_rewards.Length; i < count; i++) {
			UnityEngine.GameObject gameObject = m_rewards[i];
			if (i < dropDetailInfo.Count) {
				gameObject.SetActive(true);
				FillReward(gameObject.GetComponent<GOnlineRewardCell>(), dropDetailInfo[i]);
			} else {
				gameObject.SetActive(false);
			}
		}
		// Claiming is enabled only once the countdown reaches 0.
		EnableButton(btn_get, Singleton<OnlineRewardMgr>.Instance.RemainTime == 0);
	}

	private void OnClickHide(UnityEngine.GameObject go) {
		if (mHiding) {
			return;
		}
		mHiding=true;
		StartCoroutine(hideAnim());
	}

	private IEnumerator hideAnim() {
		m_main.transform.localScale=UnityEngine.Vector3.one;
		// Hide runs only after the hide animation has finished.
		yield return StartCoroutine(Utils.HidePopupWindow(m_main));
		Hide();
	}

	private void OnClickGet(UnityEngine.GameObject go) {
		Singleton<AudioMgr>.Instance.PlayClickButton();
		CGetOnlineAward cGetOnlineAward = new CGetOnlineAward();
		cGetOnlineAward.awardId=Singleton<OnlineRewardMgr>.Instance.NextRewardId;
		// Claims the current id; the reply goes to OnlineRewardMgr, not to this panel.
		OnlineMgr.Ins.Send(cGetOnlineAward, typeof(SOnlineReward));
	}

	private void FillReward(GOnlineRewardCell gRewardGrid, ItemMgr.ItemDescInfo itemDescInfo) {
		SetLabelText (gRewardGrid.txt_reward_desc, itemDescInfo.name);
		SetLabelText (gRewardGrid.txt_reward_amount, itemDescInfo.num.ToString ());
		// The type value chooses where icon and frame come from: types 8 and 3 look up equipment
		// or hero config by extra; the other types use the item's own icon, with type 7 taking a
		// hero head frame keyed by extra and the rest using item frame 0.
		if (itemDescInfo.type == 8) {
			EquipmentCfg equipmentCfg = EquipmentCfg.Get ((int)(itemDescInfo.extra));
			SetUISpriteName (gRewardGrid.m_reward_icon, equipmentCfg.atlas, equipmentCfg.picPath, false);
			SetUISpriteName (gRewardGrid.m_reward_frame, EquipmentMgr.GetEquipFrameAtlasSprite (equipmentCfg.quality), false);
		} else if (itemDescInfo.type == 3) {
			HeroCfg heroCfg = HeroCfg.Get ((int)(itemDescInfo.extra));
			HeroModelCfg cfgHero = HeroModelCfg.Get (heroCfg.modelId);
			SetUISpriteName (gRewardGrid.m_reward_icon, cfgHero.headAtlas, cfgHero.headSprite, false);
			SetUISpriteName (gRewardGrid.m_reward_frame, HeroMgr.GetHeadFrameName (heroCfg.quality), false);
		} else {
			SetUISpriteName (gRewardGrid.m_reward_icon, itemDescInfo.icon, false);
			if (itemDescInfo.type == 7) {
				SetUISpriteName (gRewardGrid.m_reward_frame, HeroMgr.GetHeadFrameName ((int)(itemDescInfo.extra)), false);
			} else {
				SetUISpriteName (gRewardGrid.m_reward_frame, ItemMgr.GetItemFrameSpriteName (0), false);
			}
		}
		// Type 5 overrides the frame chosen above with one keyed by its item config. The fragment
		// mask is shown only when that config's type is 1 or 3.
		if (itemDescInfo.type == 5) {
			int num = (int)(itemDescInfo.extra);
			ItemsCfg cfgItem = ItemsCfg.Get (num);
			SetUISpriteName (gRewardGrid.m_reward_frame, ItemMgr.GetItemFrameSpriteName (num), false);
			gRewardGrid.m_frag_mask.SetActive (cfgItem.type == 1 || cfgItem.type == 3);
			SetUISpriteName (gRewardGrid.m_frag_mask, ItemMgr.GetFragAtlasSprite (cfgItem.type), false);
		} else {
			gRewardGrid.m_frag_mask.SetActive (false);
		}
	}

	/// <summary>
	/// Raised by the manager's half-second timer while a reward exists.
	/// </summary>
	private void onRemainTimeChanged() {
		int remainTime=Singleton<OnlineRewardMgr>.Instance.RemainTime;
		SetLabelText(txt_remainTime, Utils.GetTimeString(remainTime));
		EnableButton(btn_get, remainTime == 0);
	}

	private void onRewardChanged() {
		// Once a claim changes the reward, the panel closes and the manager shows the reward
		// panel.
		Hide();
	}

	protected override void Awake() {
		base.Awake();
		m_main = transform.Find("m_main").gameObject;
		btn_get = transform.Find("m_main/btn_get").gameObject;
		txt_remainTime = transform.Find("m_main/hint/txt_remainTime").gameObject;
		m_rewards = transform.Find("m_main/m_rewards").gameObject.GetComponent<UIGameObjectList>().objects;
		m_rewardsObj = transform.Find("m_main/m_rewards").gameObject;
		// Makes sure each reward group has the GOnlineRewardCell that UpdateAll reads from its
		// slot.
		grp_reward_1 = View.AddComponentIfNotExist<GOnlineRewardCell>(transform.Find("m_main/m_rewards/grp_reward_1").gameObject);
		grp_reward_2 = View.AddComponentIfNotExist<GOnlineRewardCell>(transform.Find("m_main/m_rewards/grp_reward_2").gameObject);
		grp_reward_3 = View.AddComponentIfNotExist<GOnlineRewardCell>(transform.Find("m_main/m_rewards/grp_reward_3").gameObject);
		ViewManager.GetInstance().addView(this);
	}

}
