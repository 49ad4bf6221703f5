/*
 * Keeps the client-side state of the mine feature: the player's own mines, the explored target
 * mine, rob tokens and the robbed log. Init must run first, because it subscribes every server
 * message handler and indexes mine config ids by type. Public request methods send client messages
 * through OnlineMgr, and the matching private On… handlers apply the server reply to the cached
 * state and raise MineEvent callbacks. Timed values live on the Time.realtimeSinceStartup clock:
 * mine deadlines are shifted onto it, output is extrapolated from a per-mine last calculation
 * time, and a one-second repeating timer counts rob token recovery down locally.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Net;
using activity.msg;

public class MineMgr : Singleton<MineMgr>
{
	// ============================================================
	// 文本
	// ============================================================
	private const int TXT_ROBBING_MINE_DISAPEAR = 438;		// 抢矿机会已失去，抢矿对象消失


	// 缓存
	private ExploredMineInfo mExploredMineInfo;

	// accessors
	public List<MineInfo> ListMineInfo { get; protected set; }
	public int RobToken { get; protected set; }				// 抢矿机会
	public int ExploreTimes { get; protected set; }			// 勘探次数
	public long NextUpdateRobTokenTime { get; protected set; }
	public List<RobbedInfo> ListRobbedInfo { get; protected set; }
	public ExploredMineInfo ExploredMine { get { return mExploredMineInfo; } }
	public bool IsExploredMineAvailable { get; protected set; }
	public int RobTokenBoughtTime { get; protected set; }	// 本日已购买抢矿机会次数
	public int AwardRobToken { get; protected set; }		// 可收取的抢矿币
	public HashSet<long> LastRobHeroSet { get; protected set; }

	// 缓存不会变的数据
	private Dictionary<int, List<int>> mDicMineType2IDList = new Dictionary<int, List<int>>();
	/// <summary>
	/// Mirrors ListMineInfo by mineId; the handlers below update both together so the same MineInfo
	/// objects are reached either way.
	/// </summary>
	private Dictionary<long, MineInfo> mDicMineInfo = new Dictionary<long, MineInfo>();
	/// <summary>
	/// Realtime in seconds at which each mine's output and yuanbao were last folded into the stored
	/// totals; GetOutput and OnSSetMineFormation extrapolate from it.
	/// </summary>
	private Dictionary<long, float> mDicMineLastCalcTime = new Dictionary<long, float>();
	private Dictionary<long, RobbedInfo> mDicRobbedInfo = new Dictionary<long, RobbedInfo>();

	// 抢矿机会倒计时
	private int mUpdateRobTokenTimerId = 0;
	/// <summary>
	/// Realtime in seconds of the last countdown adjustment, so each tick subtracts only the time
	/// that passed since then.
	/// </summary>
	private float mLastUpdateRobTokenRealtime = 0;

	// 初始化
	public void Init()
	{
		// 绑定事件
		SMyMinesInfo.handler			+= OnSMyMinesInfo;
		// Handlers run when the matching server message arrives, so Init must be called before any
		// of them can reach this manager.
		SExploit.handler				+= OnSExploit;
		SSetMineMainHero.handler		+= OnSSetMineMainHero;
		SSetMineForm.handler			+= OnSSetMineForm;
		SSetMineFormation.handler		+= OnSSetMineFormation;
		SMineExploitFinished.handler	+= OnSMineExploitFinished;
		SRobInfo.handler				+= OnSRobInfo;
		SExploreNumChanged.handler		+= OnSExploreNumChanged;
		SExplore.handler				+= OnSExplore;
		SRobMineDisappear.handler		+= OnSRobMineDisappear;
		SRob.handler					+= OnSRob;
		SRobbed.handler					+= OnSRobbed;
		SRobbedLog.handler				+= OnSRobbedLog;
		SGetRobToken.handler			+= OnSGetRobToken;
		SGiveupExploredMine.handler		+= OnSGiveupExploredMine;
		OnlineEvent.OnCloseSession		+= OnCloseSession;
		SClearBuyTokenNum.handler		+= OnSClearBuyTokenNum;
		SBuyToken.handler				+= OnSBuyToken;
		SUpdateRobToken.handler			+= OnSUpdateRobToken;

		ListMineInfo = new List<MineInfo>();
		ListRobbedInfo = new List<RobbedInfo>();
		LastRobHeroSet = new HashSet<long>();

		// Groups config ids by mine type, e.g. ids 1 and 2 of type 5 give the entry 5 → [1, 2].
		foreach(var mineCfg in cfg.MineCfg.GetAllList())
		{
			if(!mDicMineType2IDList.ContainsKey(mineCfg.type))
			{
				mDicMineType2IDList[mineCfg.type] = new List<int>();
			}
			mDicMineType2IDList[mineCfg.type].Add(mineCfg.id);
		}
	}

	void OnCloseSession()
	{
		// Cancelling and zeroing the id lets the next OnSRobInfo start a fresh countdown timer in
		// the new session.
		if(mUpdateRobTokenTimerId != 0)
		{
			TimeUtil.CancelCall(mUpdateRobTokenTimerId);
		}
		mUpdateRobTokenTimerId = 0;
	}

	public List<int> GetIDListByType(int mineType)
	{
		// Unknown types give null; known types return the cached list itself, so callers changing
		// it change the cache.
		if(!mDicMineType2IDList.ContainsKey(mineType))
		{
			return null;
		}
		return mDicMineType2IDList[mineType];
	}

	// 查询自己的挖矿信息
	private void OnSMyMinesInfo(SMyMinesInfo msg)
	{
		mDicMineInfo.Clear();
		mDicMineLastCalcTime.Clear();
		// The message's list replaces the old one outright, which is why both dictionaries are
		// cleared first.
		ListMineInfo = msg.myMines;
		foreach(var mineInfo in ListMineInfo)
		{
			// Adding the current realtime in rounded milliseconds turns the remaining time into a
			// deadline on the realtimeSinceStartup clock, e.g. 60000 received at 12.3456 s becomes
			// 72346.
			mineInfo.leftTime += (int)(Time.realtimeSinceStartup * 1000 + 0.5f);
			mDicMineInfo[mineInfo.mineId] = mineInfo;
			mDicMineLastCalcTime[mineInfo.mineId] = Time.realtimeSinceStartup;
		}
	}

	// 发起投资
	public void Exploit(int mineTypeId, formation.msg.Formation formation)
	{
		var msg = new CExploit();
		msg.mineTypeId = mineTypeId;
		msg.formation = formation;
		OnlineMgr.Ins.Send(msg, typeof(SExploit));
	}

	// 投资成功
	private void OnSExploit(SExploit msg)
	{
		// Same deadline shift as for the full mine list, so new mines compare against the same
		// clock.
		msg.mineInfo.leftTime += (int)(Time.realtimeSinceStartup * 1000 + 0.5f);
		ListMineInfo.Add(msg.mineInfo);
		mDicMineInfo[msg.mineInfo.mineId] = msg.mineInfo;
		mDicMineLastCalcTime[msg.mineInfo.mineId] = Time.realtimeSinceStartup;
		if(MineEvent.OnMineExploitStart != null)
		{
			MineEvent.OnMineExploitStart(msg.mineInfo.mineId);
		}
	}

	// 设置灵兽展示
	public void SetMineMainHero(long mineId, int pos)
	{
		var msg = new CSetMineMainHero();
		msg.mineId = mineId;
		msg.pos = pos;
		OnlineMgr.Ins.Send(msg, typeof(SSetMineMainHero));
	}

	// 设置灵兽展示成功
	private void OnSSetMineMainHero(SSetMineMainHero msg)
	{
		if(!mDicMineInfo.ContainsKey(msg.mineId))
		{
			Debug.LogError("[MineMgr.OnSSetMineMainHero] does not have mine with id: " + msg.mineId);
			return;
		}
		var mineInfo = mDicMineInfo[msg.mineId];
		foreach(var hero in mineInfo.formation.troops)
		{
			// Marks only the troop at the chosen position as main and clears the flag on every
			// other troop.
			hero.isMain = hero.position == msg.pos;
		}
	}

	// 设置阵型编号及出站成员
	public void SetMineForm(long mineId, int formId, List<long> heroes)
	{
		var msg = new CSetMineForm();
		msg.mineId = mineId;
		msg.formId = formId;
		msg.heroes = heroes;
		OnlineMgr.Ins.Send(msg, typeof(SSetMineForm));
	}

	// 设置阵型编号及出站成员成功
	private void OnSSetMineForm(SSetMineForm msg)
	{
		if(!mDicMineInfo.ContainsKey(msg.mineId))
		{
			Debug.LogError("[MineMgr.OnSSetMineForm] does not have mine with id: " + msg.mineId);
			return;
		}
		var mineInfo = mDicMineInfo[msg.mineId];
		mineInfo.formation.formId = msg.formId;
		// The hero list is stored under activeForms at the same formId that becomes the current
		// form.
		mineInfo.formation.activeForms[msg.formId].heroes = msg.heroes;
	}

	public void SetMineFormation(long mineId, formation.msg.Formation formation)
	{
		var msg = new CSetMineFormation();
		msg.mineId = mineId;
		msg.formation = formation;
		OnlineMgr.Ins.Send(msg, typeof(SSetMineFormation));
	}

	private void OnSSetMineFormation(SSetMineFormation msg)
	{
		if(!mDicMineInfo.ContainsKey(msg.mineId))
		{
			Debug.LogError("[MineMgr.OnSSetMineFormation] does not have mine with id: " + msg.mineId);
			return;
		}

		// 由于服务器算得很粗，随时可能调整阵型，这样会导致等量本金的情况下，产率却有差异
		// 为避免该情况，需要重新获取产金量
		// 计算获得金砖的数量
		var mineInfo = mDicMineInfo[msg.mineId];
		var curTime = Time.realtimeSinceStartup;
		// Elapsed hours since the last calculation, e.g. 1800 s gives 0.5.
		var delta = (curTime - mDicMineLastCalcTime[mineInfo.mineId]) / 3600.0f;
		mineInfo.formation = msg.formation;
		// Output and yuanbao accrued so far are credited at the old rates before the rate changes.
		mineInfo.output += mineInfo.outputEfficence * delta;
		mineInfo.yuanbao += mineInfo.yuanbaoEfficience * delta;
		mineInfo.zhanli = msg.zhanli;

		// 需重新计算产率
		var minecfg = cfg.MineCfg.Get(mineInfo.mineTypeId);
		// Only the output rate is recomputed from the new power: base plus sqrt(zhanli) ×
		// efficiency / 10000, e.g. zhanli 10000 and efficiency 500 add 100 × 500 / 10000 = 5;
		// yuanbaoEfficience keeps its value.
		mineInfo.outputEfficence = minecfg.baseEfficiency + Mathf.Sqrt((float)msg.zhanli) * minecfg.efficiency / 10000f;

		// Resetting the calc time stops the elapsed span from being counted again at the new rate.
		mDicMineLastCalcTime[mineInfo.mineId] = Time.realtimeSinceStartup;

		if(MineEvent.OnSetMineFormation != null)
		{
			MineEvent.OnSetMineFormation(mineInfo.mineId);
		}
	}

	// 矿投资完成
	private void OnSMineExploitFinished(SMineExploitFinished msg)
	{
		int index = 0;
		// The list position is found before removal and handed to listeners so they can drop the
		// matching entry.
		for(int i = 0; i < ListMineInfo.Count; ++i)
		{
			if(ListMineInfo[i].mineId == msg.mineId)
			{
				index = i;
				break;
			}
		}
		ListMineInfo.Remove(mDicMineInfo[msg.mineId]);
		mDicMineInfo.Remove(msg.mineId);
		mDicMineLastCalcTime.Remove(msg.mineId);
		if(MineEvent.OnMineExploitFinished != null)
		{
			MineEvent.OnMineExploitFinished(index);
		}
	}

	// 查看当前的矿工信息
	private void OnSRobInfo(SRobInfo msg)
	{
		mExploredMineInfo = msg.exploredMineInfo;
		IsExploredMineAvailable = msg.isAvailable;
		if(IsExploredMineAvailable)
		{
			// Only an available explored mine gets its deadline shifted onto the realtime clock.
			mExploredMineInfo.mineInfo.leftTime += (int)(Time.realtimeSinceStartup * 1000 + 0.5f);
		}
		RobToken = msg.token;
		ExploreTimes = msg.exploreTimes;
		RobTokenBoughtTime = msg.buyTokenNum;
		NextUpdateRobTokenTime = msg.nextUpdateTokenTime;
		mLastUpdateRobTokenRealtime = Time.realtimeSinceStartup;
		if(MineEvent.OnUpdateRobTokenTimeChanged != null)
		{
			MineEvent.OnUpdateRobTokenTimeChanged((int)NextUpdateRobTokenTime);
		}
		if(mUpdateRobTokenTimerId == 0)
		{
			// One repeating one-second timer per session; later SRobInfo messages only refresh the
			// values it reads.
			mUpdateRobTokenTimerId = TimeUtil.RepeatCall(1.0f, 1.0f, updateRobToken);
		}
	}

	private void updateRobToken(object[] args)
	{
		// At the cap the countdown is frozen and no events fire.
		if(RobToken >= cfg.Consts.MAX_ROB_TOKEN)
		{
			return;
		}
		var realtime = Time.realtimeSinceStartup;
		// Countdown is in milliseconds: 500 left with 1.2 s passed gives -700.
		NextUpdateRobTokenTime -= (int)((realtime - mLastUpdateRobTokenRealtime) * 1000);
		mLastUpdateRobTokenRealtime = realtime;
		// Each overshoot below zero grants one token and adds a full recovery period, e.g. -700
		// plus a period of 60000 gives 59300; the loop repeats if several periods passed.
		while(NextUpdateRobTokenTime < 0)
		{
			RobToken += 1;
			if(RobToken >= cfg.Consts.MAX_ROB_TOKEN)
			{
				// Reaching the cap pins the token count and zeroes the countdown, which also ends
				// the loop.
				NextUpdateRobTokenTime = 0;
				RobToken = cfg.Consts.MAX_ROB_TOKEN;
			}
			else
			{
				NextUpdateRobTokenTime += cfg.Consts.GENERATE_ROB_TOKEN_SPEED;
			}
			if(MineEvent.OnRobTokenChanged != null)
			{
				MineEvent.OnRobTokenChanged(RobToken);
			}
		}
		if(MineEvent.OnUpdateRobTokenTimeChanged != null)
		{
			MineEvent.OnUpdateRobTokenTimeChanged((int)NextUpdateRobTokenTime);
		}
	}

	// 勘探可用次数更改
	private void OnSExploreNumChanged(SExploreNumChanged msg)
	{
		ExploreTimes = msg.exploreTimes;
	}

	// 开始勘探
	public void Explore()
	{
		var msg = new CExplore();
		OnlineMgr.Ins.Send(msg, typeof(SExplore));
	}

	// 勘探完成
	private void OnSExplore(SExplore msg)
	{
		mExploredMineInfo = new ExploredMineInfo();
		mExploredMineInfo.mineInfo = msg.mineInfo;
		mExploredMineInfo.hpInfo = new Dictionary<int, float>();
		mExploredMineInfo.isNpc = msg.isNpc;
		mExploredMineInfo.deadHeroes = new HashSet<long>();
		mExploredMineInfo.mineInfo.leftTime += (int)(Time.realtimeSinceStartup * 1000 + 0.5f);
		// The explore count is raised locally without waiting for SExploreNumChanged.
		ExploreTimes += 1;
		IsExploredMineAvailable = true;
		if(MineEvent.OnExploreMine != null)
		{
			MineEvent.OnExploreMine();
		}
	}

	// 被勘探的矿消失
	private void OnSRobMineDisappear(SRobMineDisappear msg)
	{
		IsExploredMineAvailable = false;
		// Closes every view and reopens the mine panel under the main panel before showing the
		// notice.
		ViewManager.GetInstance().HideAll();
		ViewManager.GetInstance().ShowChildView<MinePanel>(typeof(MainPanel));
		AlertBox.Show(TXT_ROBBING_MINE_DISAPEAR);
	}

	// 抢矿
	public void Rob(formation.msg.Formation formation)
	{
		// An empty formation sends nothing and leaves LastRobHeroSet unchanged.
		if(formation.troops.Count == 0)
		{
			return;
		}
		var msg = new CRob();
		msg.formation = formation;
		// Sent without an expected reply type; the result arrives through OnSRob.
		OnlineMgr.Ins.Send(msg);
		BattleMgr.Instance.Context.Type = BattleContext.BattleType.Rob;

		LastRobHeroSet.Clear();
		foreach(var troop in formation.troops)
		{
			// Remembers who joined this attack; OnSRob removes the dead, leaving the survivors.
			LastRobHeroSet.Add(troop.heroId);
		}
	}

	// 查看抢矿结果
	private void OnSRob(SRob msg)
	{
		if(msg.result)
		{
			// A successful rob ends the chance at this mine.
			IsExploredMineAvailable = false;
		}
		else
		{
			// On failure the target stays, carrying the defenders' remaining hp and the
			// accumulated dead heroes into the next attempt.
			mExploredMineInfo.hpInfo = msg.hpInfo;
			mExploredMineInfo.mineInfo.heroHpPercent = msg.hpInfo;
			foreach(long heroId in msg.deadHeroes)
			{
				mExploredMineInfo.deadHeroes.Add(heroId);
				LastRobHeroSet.Remove(heroId);
			}
		}
	}

	// 矿被抢夺
	private void OnSRobbed(SRobbed msg)
	{
		// Entries are recorded only for mines this manager already knows.
		if(!mDicMineInfo.ContainsKey(msg.mineId))
		{
			Debug.LogError("[MineMgr.OnSRobbed] does not have mine with id: " + msg.mineId);
			return;
		}
		ListRobbedInfo.Add(msg.robbedInfo);
		// Adds to the unclaimed reward that GetRobToken later collects and IsHintAvailable checks.
		AwardRobToken += msg.awardRobToken;
	}

	private void OnSRobbedLog(SRobbedLog msg)
	{
		mDicRobbedInfo.Clear();
		ListRobbedInfo = msg.listRobbedInfo;
		AwardRobToken = msg.awardRobToken;
		foreach(var robbedInfo in ListRobbedInfo)
		{
			// Each time is shifted by the current realtime in whole seconds, rounded.
			robbedInfo.time += (int)(Time.realtimeSinceStartup + 0.5f);
		}
	}

	// 获取抢矿币
	public void GetRobToken()
	{
		var msg = new CGetRobToken();
		OnlineMgr.Ins.Send(msg, typeof(SGetRobToken));
	}

	private void OnSGetRobToken(SGetRobToken msg)
	{
		var amount = msg.num;
		// The unclaimed reward is cleared and the claimed amount is passed on to listeners.
		AwardRobToken = 0;
		if(MineEvent.OnGetAwardRobToken != null)
		{
			MineEvent.OnGetAwardRobToken(amount);
		}
	}

	// 获取已产出量
	public int GetOutput(long mineId)
	{
		if(!mDicMineInfo.ContainsKey(mineId))
		{
			Debug.LogError("[MineMgr.GetOutput] does not have mine with id: " + mineId);
			return 0;
		}
		var mineInfo = mDicMineInfo[mineId];
		var curTime = Time.realtimeSinceStartup;
		var delta = (curTime - mDicMineLastCalcTime[mineId]) / 3600.0f;
		// Stored output plus the rate times elapsed hours, rounded, e.g. 100 + 30 × 0.5 = 115.
		return (int)(mineInfo.output + mineInfo.outputEfficence * delta + 0.5f);
	}

	// 获取矿的信息
	public MineInfo GetMineById(long mineId)
	{
		if(!mDicMineInfo.ContainsKey(mineId))
		{
			Debug.LogError("[MineMgr.GetMine] does not have mine with id: " + mineId);
			return null;
		}
		return mDicMineInfo[mineId];
	}

	public MineInfo GetMineByIndex(int index)
	{
		if(index >= ListMineInfo.Count || index < 0)
		{
			return null;
		}
		return ListMineInfo[index];
	}

	public int GetMineNum()
	{
		return ListMineInfo.Count;
	}

	// 放弃被勘探到的投资机会
	public void GiveupExploredMine()
	{
		var msg = new CGiveupExploredMine();
		OnlineMgr.Ins.Send(msg, typeof(SGiveupExploredMine));
	}

	private void OnSGiveupExploredMine(SGiveupExploredMine msg)
	{
		IsExploredMineAvailable = false;
		if(MineEvent.OnGiveUpExploredMine != null)
		{
			MineEvent.OnGiveUpExploredMine();
		}
	}

	// 查看英雄是否在矿工阵列
	public bool IsHeroExploiting(long heroId)
	{
		// Linear scan of every troop in every mine; returns at the first match.
		foreach(var mineInfo in ListMineInfo)
		{
			foreach(var troop in mineInfo.formation.troops)
			{
				if(heroId == troop.heroId)
				{
					return true;
				}
			}
		}
		return false;
	}

	// 清理抢矿机会购买次数
	private void OnSClearBuyTokenNum(SClearBuyTokenNum msg)
	{
		RobTokenBoughtTime = 0;
	}

	// 购买一次获取抢矿机会
	private void OnSBuyToken(SBuyToken msg)
	{
		// Counts purchases for the day locally; SClearBuyTokenNum resets it to zero.
		RobTokenBoughtTime += 1;
	}

	// 购买抢矿机会
	public void BuyRobToken()
	{
		var msg = new CBuyToken();
		OnlineMgr.Ins.Send(msg, typeof(SBuyToken));
	}

	// 抢矿机会更新
	private void OnSUpdateRobToken(SUpdateRobToken msg)
	{
		// Server values replace the local countdown, and the realtime reset keeps the next tick
		// from subtracting time that passed before this update.
		RobToken = msg.token;
		NextUpdateRobTokenTime = msg.nextUpdateTokenTime;
		mLastUpdateRobTokenRealtime = Time.realtimeSinceStartup;
		if(MineEvent.OnRobTokenChanged != null)
		{
			MineEvent.OnRobTokenChanged(RobToken);
		}
		if(MineEvent.OnUpdateRobTokenTimeChanged != null)
		{
			MineEvent.OnUpdateRobTokenTimeChanged((int)NextUpdateRobTokenTime);
		}
	}

	// 判断是否需要提示矿提示
	public bool IsHintAvailable()
	{
		if(AwardRobToken > 0)
		{
			return true;
		}
		var vipcfg = cfg.VipCfg.Get(RoleMgr.Instance.VipLevel);
		// A free mine slot also triggers the hint: VIP allowance minus current mines, e.g. 3
		// allowed with 2 mines gives 1, so true.
		if(vipcfg.rights[(int)vip.RightType.BMaxMineNumProVip] - ListMineInfo.Count > 0)
		{
			return true;
		}
		return false;
	}
}
