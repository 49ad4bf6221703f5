/*
 * Tracks the player's next online reward and its countdown from server SOnlineReward messages, and
 * passes changes on through the OnlineRewardEvent delegates. Each message stores the award id, the
 * seconds left and the RealTime at arrival, so RemainTime can work out the countdown on demand
 * without updating every frame. The first message after a session starts a half-second repeating
 * timer, and later messages show the reward that matches the id below the new one. Closing or
 * losing the session clears the state, so the next message again counts as the first.
 */
using online.msg;
using cfg;

public class OnlineRewardEvent {
	public static Utils.VoidDelegate onRemainTimeChanged;

	public static Utils.VoidDelegate onRewardChanged;
}

public class OnlineRewardMgr : Singleton<OnlineRewardMgr> {

	/// <summary>
	/// -1 means no data has arrived since the session began; OnOnlineRewardData uses a negative
	/// value to tell the first message from later ones.
	/// </summary>
	private int mNextRewardId=-1;

	private float mRemainTime;

	private float mSyncDataTime;

	private int mTimerId=-1;

	public void Init() {
		SOnlineReward.handler+=OnOnlineRewardData;
		OnlineEvent.OnCloseSession+=OnCloseSession;
		OnlineEvent.OnConnectionLost+=OnCloseSession;
	}

	public void OnCloseSession() {
		// Putting the id back to -1 makes the next message start a new timer instead of showing a
		// reward panel.
		mNextRewardId=-1;
		mRemainTime=0;
		mSyncDataTime=0;
		if (mTimerId > 0) {
			TimeUtil.CancelCall(mTimerId);
			mTimerId=-1;
		}
	}

	public int NextRewardId {
		get {
			return mNextRewardId;
		}
	}

	public bool HaveOnlineReward {
		get {
			return OnlineRewardCfg.Get(mNextRewardId)!=null;
		}
	}

	public bool CanGetReward {
		get {
			return RemainTime==0;
		}
	}

	public int RemainTime {
		get {
			// Time elapsed since the sync is taken from the server value. Example: timeleft 30
			// synced at 100.0, read at 112.4, gives 17.6, which becomes 17; read at 131, it gives
			// -1, which clamps to 0.
			float num=mRemainTime - (RealTime.time - mSyncDataTime);
			return (num<0f)? 0 : (int)(num);
		}
	}

	private void OnOnlineRewardData(SOnlineReward data) {
		bool flag = mNextRewardId < 0;
		mNextRewardId=data.awardId;
		mRemainTime=data.timeleft;
		mSyncDataTime=RealTime.time;
		if (flag) {
			if (HaveOnlineReward) {
				mTimerId=TimeUtil.RepeatCall(0f, 0.5f, OnTimer, new object[0]);
			}
		} else {
			GeneralRewardPanel.RewardContext rewardContext = new GeneralRewardPanel.RewardContext();
			// A later message shows the drop of the config one id below the new id.
			rewardContext.dropId=OnlineRewardCfg.Get(mNextRewardId - 1).dropId;
			ViewManager.GetInstance().ShowView<GeneralRewardPanel>(-1, rewardContext, false);
		}
		if (OnlineRewardEvent.onRewardChanged != null) {
			OnlineRewardEvent.onRewardChanged();
		}
		if (RoleEvent.updateHint != null && !CanGetReward) {
			RoleEvent.updateHint(MainPanel.HintType.OnlineRewardHint, false);
		}
	}

	private void OnTimer(params object[] args) {
		if (OnlineRewardEvent.onRemainTimeChanged == null) {
			return;
		}
		if (!HaveOnlineReward) {
			return;
		}
		OnlineRewardEvent.onRemainTimeChanged();
		if (RoleEvent.updateHint != null && CanGetReward) {
			RoleEvent.updateHint(MainPanel.HintType.OnlineRewardHint, true);
		}
	}

}
