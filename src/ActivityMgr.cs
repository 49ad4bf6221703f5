/*
 * Tracks a server-driven supply activity and handles CD-key gift exchange. Init subscribes to
 * supply info, open, close and finish messages and to gift replies. Each supply handler updates
 * the two flags, refreshes the main panel activity hint and raises ActivityEvent callbacks.
 * AcceptSupply and CDKeyExchange only send requests, and their results arrive later through
 * OnSFinishSupply and OnSGetGift.
 */
using UnityEngine;
using Net;
using msg = activity.msg;
using cfg;

public class ActivityMgr : Singleton<ActivityMgr> {
	public bool IsSupplyActive { get; protected set; }
	// valid if IsSupplyActive is true
	public bool IsSupplyAccepted { get; protected set; }

	public bool IsFirstRechargeAvailable { get { return Singleton<ShopMgr>.Instance.IsFirstPay(); }}

	public void Init () {
		msg.SSupplyInfo.handler += OnSSupplyInfo;
		msg.SOpenSupply.handler += OnSOpenSupply;
		msg.SCloseSupply.handler += OnSCloseSupply;
		msg.SFinishSupply.handler += OnSFinishSupply;
		gift.msg.SGetGift.handler += this.OnSGetGift;
	}

	/// <summary>
	/// Sets both flags from the snapshot; when it reports the supply as accepted, the hint refresh
	/// and callback are skipped.
	/// </summary>
	void OnSSupplyInfo (msg.SSupplyInfo msg)
	{
		IsSupplyActive = msg.isOpen;
		IsSupplyAccepted = msg.finish;
		if (!IsSupplyAccepted)
		{
			if (RoleEvent.updateHint != null)
			{
				RoleEvent.updateHint(MainPanel.HintType.ActivityHint, ShowHint());
			}
			if (ActivityEvent.OnSupplyAvailableChanged != null)
			{
				ActivityEvent.OnSupplyAvailableChanged();
			}
		}
	}

	void OnSOpenSupply (msg.SOpenSupply msg)
	{
		// Opening resets acceptance, so ShowHint stays true until a finish message arrives.
		IsSupplyActive = true;
		IsSupplyAccepted = false;
		if (RoleEvent.updateHint != null)
		{
			RoleEvent.updateHint(MainPanel.HintType.ActivityHint, ShowHint());
		}
		if (ActivityEvent.OnSupplyAvailableChanged != null)
		{
			ActivityEvent.OnSupplyAvailableChanged();
		}
	}
	
	void OnSCloseSupply (msg.SCloseSupply msg)
	{
		// Closing leaves IsSupplyAccepted unchanged, and ShowHint turns false either way.
		IsSupplyActive = false;
		if (RoleEvent.updateHint != null)
		{
			RoleEvent.updateHint(MainPanel.HintType.ActivityHint, ShowHint());
		}
		if (ActivityEvent.OnSupplyAvailableChanged != null)
		{
			ActivityEvent.OnSupplyAvailableChanged();
		}
	}
	
	void OnSFinishSupply (msg.SFinishSupply msg)
	{
		// Acceptance is marked even when succ is false; succ only picks which of OnSupplyAccepted
		// or OnSupplyFinished fires after the availability callback.
		IsSupplyAccepted = true;
		if (RoleEvent.updateHint != null)
		{
			RoleEvent.updateHint(MainPanel.HintType.ActivityHint, ShowHint());
		}
		if (ActivityEvent.OnSupplyAvailableChanged != null)
		{
			ActivityEvent.OnSupplyAvailableChanged();
		}
		if (msg.succ)
		{
			if (ActivityEvent.OnSupplyAccepted != null)
			{
				ActivityEvent.OnSupplyAccepted();
			}
		}
		else
		{
			if (ActivityEvent.OnSupplyFinished != null)
			{
				ActivityEvent.OnSupplyFinished();
			}
		}
	}

	public void AcceptSupply()
	{
		OnlineMgr.Ins.Send(new msg.CFinishSupply(), typeof(msg.SFinishSupply));
	}

	public bool ShowHint()
	{
		return IsSupplyActive && !IsSupplyAccepted;
	}

	void OnSGetGift(gift.msg.SGetGift msg)
	{
		GeneralRewardPanel.RewardContext reward = new GeneralRewardPanel.RewardContext();
		reward.dropDetail = msg.dropDetail;
		ViewManager.GetInstance().ShowView<GeneralRewardPanel>(param:reward);
	}

	public void CDKeyExchange(string cdkey)
	{
		gift.msg.CGetGift msg = new gift.msg.CGetGift();
		msg.code = cdkey;
		// No reply type is passed; the reply is handled by OnSGetGift, which opens the reward
		// panel with the dropped items.
		OnlineMgr.Ins.Send(msg, null);
	}
}
