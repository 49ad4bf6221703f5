/*
 * Shows a dialog-layer panel for a charge-reward activity: a recycled list of tiers from
 * ChargeActivityCfg, the amount charged, a claimable bonus, the activity period and a countdown.
 * onShow attaches the RoutineActivityEvent callbacks and fills the list and info; results come
 * back through those callbacks, which open GeneralRewardPanel and redraw one cell or the whole
 * panel. The three reward callbacks are single-slot assignments cleared on hide, while
 * OnActivityEnd is added and removed as a multicast handler. Update redraws the countdown at most
 * once per second.
 */
using UnityEngine;
using System;


public class ChongzhiSongliPanel : View 
{
	const int TXT_DATE_TIME = 423;
	const int TXT_NO_BONUS = 424;
	const int TXT_ACTIVITY_END = 425;
	
	/// <summary>
	/// Real time of the last countdown redraw, used by Update for throttling.
	/// </summary>
	float mLastTime = 0;
	
	GameObject btn_close;
	GameObject txt_time_duration;
	GameObject txt_left_time;
	GameObject scp_charge_rewards;
	GChongzhiSongliRewardCell m_cell;
	GameObject btn_charge;
	GameObject btn_get_bonus;
	GameObject txt_cur_charge;
	GameObject txt_cur_bonus;
	
	
	protected override void onInit() 
	{
		layer = LAYER_DIALOG;
		
		UIEventListener.Get(btn_close).onClick = OnClickClose;
		UIEventListener.Get(btn_charge).onClick = OnClickCharge;
		UIEventListener.Get(btn_get_bonus).onClick = OnClickGetBonus;
	}
	
	
	protected override void onDestroy() 
	{		
	}
	
	protected override void onShow(object param = null, Type childView = null)
	{
		// Plain assignment replaces any handler already there; onHide sets these back to null.
		RoutineActivityEvent.OnGetChongzhisongliReward = OnGetChongzhisongliReward;
		RoutineActivityEvent.OnGetChongzhisongliBonus = OnGetChongzhisongliBonus;
		RoutineActivityEvent.OnUpdateChongzhisongliInfo = OnUpdateChongzhisongliInfo;
		RoutineActivityEvent.OnActivityEnd += OnActivityEnd;

		ViewManager.GetInstance().ShowView<MainPanel>(-1, null);
		
		fillRewards();
		fillInfo();
	}

	protected override void onHide(Type childView = null)
	{
		RoutineActivityEvent.OnGetChongzhisongliReward = null;
		RoutineActivityEvent.OnGetChongzhisongliBonus = null;
		RoutineActivityEvent.OnUpdateChongzhisongliInfo = null;
		RoutineActivityEvent.OnActivityEnd -= OnActivityEnd;
		
		// When the child being opened is ShopPanel, MainPanel is hidden; any other hide shows
		// MainPanel again.
		if (childView == typeof(ShopPanel))
		{
			ViewManager.GetInstance().HideView<MainPanel>();
		}
		else
		{	
			ViewManager.GetInstance().ShowView<MainPanel>(-1, null);
		}
	}
	

	void Update()
	{
		var t = Time.realtimeSinceStartup;
		// Starting from 0, the first redraw comes once realtime reaches one second, then about
		// every second; e.g. at t=3.2 with the last redraw at 2.9 nothing happens, with 2.1 it
		// redraws and stores 3.2.
		if (t - mLastTime < 1f)
		{
			return;
		}
		mLastTime = t;
		
		fillLeftTime();
	}
	
	void OnClickClose(GameObject go)
	{
		Hide();
	}
	
	void OnClickCharge(GameObject go)
	{
		ShowChildView<ShopPanel>(-1, ShopPanel.PageIndex.YuanBao);
	}

	void OnClickGetBonus(GameObject go)
	{
		// A zero or negative bonus shows an alert instead of sending a claim.
		if (Singleton<RoutineActivityMgr>.Instance.Chongzhisongli.bonus <= 0)
		{
			AlertBox.Show(TXT_NO_BONUS);
			return;
		}
		Singleton<RoutineActivityMgr>.Instance.GetChongzhiSongliBonus();
	}
	
	void fillRewards()
	{
		var scp = scp_charge_rewards.GetComponent<UIScrollPanel2>();
		scp.Clear();
		var count = cfg.ChargeActivityCfg.GetAll().Count;

		// The scroll panel gets the tier count and fillCell, and fills each cell by index as it
		// needs it.
		scp.Reset(count, fillCell);
	}

	void fillCell(GameObject cell, int index)
	{
		// Negative indices are ignored.
		if (index < 0)
		{
			return;
		}
		var chongzhisongliInfo = Singleton<RoutineActivityMgr>.Instance.Chongzhisongli;
		// The index maps into GetAllList, which OnGetChongzhisongliReward also scans to find the
		// cell to redraw, so both depend on the same ordering.
		var chargeActivityCfg = cfg.ChargeActivityCfg.GetAllList()[index];
		var dropDetailInfo = Singleton<ItemMgr>.Instance.GetDropDetailInfo(chargeActivityCfg.dropId);
		var gChongzhisongliReward = cell.GetComponent<GChongzhiSongliRewardCell>();
		for (int i = 0; i < gChongzhisongliReward.m_rewards.Length; ++i)
		{
			gChongzhisongliReward.m_rewards[i].SetActive(i < dropDetailInfo.Count);
			if (i < dropDetailInfo.Count)
			{
				Utils.FillReward(gChongzhisongliReward.m_rewards[i].GetComponent<GRewardGrid>(), dropDetailInfo[i]);
			}
		}
		
		View.SetLabelText(gChongzhisongliReward.txt_reward_desc, chargeActivityCfg.num.ToString());
		
		
		// Three states: an already claimed tier shows the received mark; a tier whose amount has
		// been charged shows the claim button with the tier id attached; otherwise the not-yet
		// mark shows. E.g. 150 charged against a tier of 100 shows the button.
		var rewarded = chongzhisongliInfo.setRewarded.Contains(chargeActivityCfg.id);
		if (rewarded)
		{
			gChongzhisongliReward.m_can_not_get.SetActive(false);
			gChongzhisongliReward.m_reward_received.SetActive(true);
			gChongzhisongliReward.btn_get_reward.SetActive(false);
		}
		else
		{
			gChongzhisongliReward.m_reward_received.SetActive(false);
			
			if (chongzhisongliInfo.yuanbaoCharged >= chargeActivityCfg.num)
			{
				gChongzhisongliReward.btn_get_reward.SetActive(true);
				
				UIEventListener.Get(gChongzhisongliReward.btn_get_reward).onClick = OnGetReward;
				UIContext.Attach(gChongzhisongliReward.btn_get_reward, chargeActivityCfg.id);
				
				gChongzhisongliReward.m_can_not_get.SetActive(false);
			}
			else
			{
				gChongzhisongliReward.btn_get_reward.SetActive(false);
				gChongzhisongliReward.m_can_not_get.SetActive(true);
			}
		}
	}

	void OnGetReward(GameObject go)
	{
		var id = UIContext.Get<int>(go);

		Singleton<RoutineActivityMgr>.Instance.GetChongzhiSongliReward(id);
	}
	
	void fillInfo()
	{
		var chongzhisongliInfo = Singleton<RoutineActivityMgr>.Instance.Chongzhisongli;

		View.SetLabelText(txt_cur_charge, chongzhisongliInfo.yuanbaoCharged.ToString());
		View.SetLabelText(txt_cur_bonus, chongzhisongliInfo.bonus.ToString());
		
		// Both times are converted with Utils.GetTicksFromJavaTime, formatted with the same text
		// id and joined with " - ".
		var startTime = new DateTime(Utils.GetTicksFromJavaTime(chongzhisongliInfo.startTime));
		var endTime = new DateTime(Utils.GetTicksFromJavaTime(chongzhisongliInfo.endTime));
		
		var strTime = Utils.GetString(TXT_DATE_TIME, startTime) + " - " + Utils.GetString(TXT_DATE_TIME, endTime);
		
		View.SetLabelText(txt_time_duration, strTime);
		
		fillLeftTime();
	}
	
	void fillLeftTime()
	{
		var chongzhisongliInfo = Singleton<RoutineActivityMgr>.Instance.Chongzhisongli;
		// Milliseconds since startup and 0.5 are subtracted from leftTime before truncation, then
		// the result is clamped at 0; e.g. 60000 at 10 s gives 49999.5, truncated to 49999.
		long leftTime = (long)(chongzhisongliInfo.leftTime - Time.realtimeSinceStartup * 1000f - 0.5f);
		
		if (leftTime < 0)
		{
			leftTime =0;
		}
		
		View.SetLabelText(txt_left_time, Utils.GetClockTime((int)leftTime));
	}
	
	void OnGetChongzhisongliReward(int id, packages.msg.DropDetail dropDetail)
	{
		var ctx = new GeneralRewardPanel.RewardContext();
		ctx.dropDetail = dropDetail;
		
		ViewManager.GetInstance().ShowView<GeneralRewardPanel>(-1, ctx);
		
		
		// Only the claimed tier's cell is redrawn; an id not found in the list leaves every cell
		// unchanged.
		var chargeActivityCfgList = cfg.ChargeActivityCfg.GetAllList();
		for (int i = 0; i < chargeActivityCfgList.Count; ++i)
		{
			var chargeActivityCfg = chargeActivityCfgList[i];
			if (chargeActivityCfg.id == id)
			{
				scp_charge_rewards.GetComponent<UIScrollPanel2>().UpdateCell(i, fillUpdateCell);
				break;
			}
		}
	}
	
	void fillUpdateCell(GameObject cell, int index)
	{
		var g = cell.GetComponent<GChongzhiSongliRewardCell>();
		g.btn_get_reward.SetActive(false);
		g.m_reward_received.SetActive(true);
		g.m_can_not_get.SetActive(false);
		
		StartCoroutine(Utils.CastGameObject(g.m_reward_received));
	}
	
	void OnGetChongzhisongliBonus(int num)
	{
		var dropDetail = new packages.msg.DropDetail();
		// The bonus amount is wrapped as a currency entry so GeneralRewardPanel can show it like
		// any other drop.
		dropDetail.dropProps[(int)ItemMgr.ItemType.CURRENCY] = num;

		var ctx = new GeneralRewardPanel.RewardContext();
		ctx.dropDetail = dropDetail;
		
		ViewManager.GetInstance().ShowView<GeneralRewardPanel>(-1, ctx);
	}
	
	void OnUpdateChongzhisongliInfo()
	{
		fillInfo();
		fillRewards();
	}
	
	void OnActivityEnd()
	{
		AlertBox.Show(TXT_ACTIVITY_END);
		Hide();
	}
	
	protected override void Awake()
	{
		base.Awake();
		btn_close = this.transform.Find("btn_close").gameObject;
		txt_time_duration = this.transform.Find("shijian/txt_time_duration").gameObject;
		txt_left_time = this.transform.Find("shijian/txt_left_time").gameObject;
		scp_charge_rewards = this.transform.Find("libao/scp_charge_rewards").gameObject;
		m_cell = View.AddComponentIfNotExist<GChongzhiSongliRewardCell>(this.transform.Find("libao/scp_charge_rewards/panel/m_cell").gameObject);
		btn_charge = this.transform.Find("shuoming/btn_charge").gameObject;
		btn_get_bonus = this.transform.Find("fanhuan/btn_get_bonus").gameObject;
		txt_cur_charge = this.transform.Find("fanhuan/chongzhishu/txt_cur_charge").gameObject;
		txt_cur_bonus = this.transform.Find("fanhuan/lingqushu/txt_cur_bonus").gameObject;

		ViewManager.GetInstance().addView(this);
	}
}
