/*
 * Keeps the client-side state of the Biwu mode: the server's BiwuInfo (open flag, score, rank,
 * enemy list), the latest opponent list, the leaderboard and a refresh countdown. Init subscribes
 * the handlers to server messages and to session close. Each handler updates the cached state,
 * then raises the matching BiwuEvent callback if one is set. The mode's open state decides the
 * requests: while open, info and open messages ask for opponents; while closed, the leaderboard is
 * requested once, and mRequestedTopRankWhenInactive blocks repeats until the mode opens again.
 * Challenge checks the open state and stamina before it sends a battle request.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using static Utils;
using arena.msg;
using Net;
using battle.msg;
using cfg;

public class BiwuMgr : Singleton<BiwuMgr>
{
    private BiwuInfo mBiwuInfo;
    private List<Player> mListOpponent;
    private List<Player> mListTopRank;
    /// <summary>
    /// Id of the one-second countdown timer, or 0 when no timer is running.
    /// </summary>
    private int mRefreshOpponentTimerId;
    private bool mRequestedTopRankWhenInactive = false;

    /// <summary>
    /// Set when a Biwu score result arrives; the getter and setter are public so the UI can clear
    /// the flag after showing the result.
    /// </summary>
    public bool HasFightTip { set; get; }

    public int LastFightScore
    {
        protected set;
        get;
    }

    /// <summary>
    /// Time.time when the last opponent list arrived; the countdown compares it against
    /// BIWU_REFRESH_INTERVAL_TIME.
    /// </summary>
    public float RefreshTime
    {
        protected set;
        get;
    } 

    public bool IsActive {
        get
        {
            if (mBiwuInfo == null)
            {
                return false;
            }
            return mBiwuInfo.isOpen;
        }
    }

    /// <summary>
    /// Returns -1 until the first SBiwuInfo has arrived.
    /// </summary>
    public int Rank
    {
        get
        {
            if (mBiwuInfo != null)
            {
                return mBiwuInfo.rank;
            }
            return -1;
        }
    }

    public int Score
    {
        get
        {
            if (mBiwuInfo != null)
            {
                return mBiwuInfo.score;
            }
            return -1;
        }
    }

    public List<Player> ListOpponent
    {
        get { return mListOpponent; }
    }

    public List<Player> ListEnemy
    {
        get {
            if (mBiwuInfo != null)
            {
                return mBiwuInfo.enemies;
            }
            return null;
        }
    }

    public List<Player> ListTopRank
    {
        get { return mListTopRank; }
    }


	/// <summary>
	/// 初始化接收协议
	/// </summary>
	public void Init()
	{
		SBiwuInfo.handler += OnSBiwuInfo;
		SGetBiWuOpponent.handler += OnSGetBiwuOpponent;
		SOpenBiwu.handler += OnSOpenBiwu;
		SCloseBiwu.handler += OnSCloseBiwu;
		SBiwuScoreChanged.handler += OnSBiwuScoreChanged;
		SAddEnemy.handler += OnSAddEnemy;
        SRemoveEnemy.handler += OnSRemoveEnemy;
		SBiwuTopRank.handler += OnSBiwuTopRank;
        SGainBiWuScore.handler += OnSGainBiwuScore;
        OnlineEvent.OnCloseSession += OnCloseSession;
	}

    /// <summary>
    /// Drops the cached lists and the countdown timer and re-allows the closed-state leaderboard
    /// request. mBiwuInfo is kept until the next SBiwuInfo.
    /// </summary>
    private void OnCloseSession()
    {
        if (mListOpponent != null)
        {
            mListOpponent.Clear();
        }
        if (mListTopRank != null)
        {
            mListTopRank.Clear();
        }
        if (mRefreshOpponentTimerId != 0)
        {
            TimeUtil.CancelCall(mRefreshOpponentTimerId);
            mRefreshOpponentTimerId = 0;
        }
        mRequestedTopRankWhenInactive = false;
    }

    /// <summary>
    /// 接收比武数据
    /// </summary>
    private void OnSBiwuInfo(SBiwuInfo msg)
    {
        mBiwuInfo = msg.info;

        if (mBiwuInfo.isOpen)
        {
            if (BiwuEvent.OnBiwuScoreChanged != null)
            {
                BiwuEvent.OnBiwuScoreChanged();
            }
            if (BiwuEvent.OnBiwuRankChanged != null)
            {
                BiwuEvent.OnBiwuRankChanged();
            }

            RefreshOpponent(false);
        }
        else
        {
            // Set after the request, so this first request still goes out but later
            // RequestTopRank calls while closed are skipped.
            RequestTopRank(false);
            mRequestedTopRankWhenInactive = true;
        }

    }

    /// <summary>
    /// 刷新对手列表
    /// </summary>
    public void RefreshOpponent(bool waitForReply)
    {
        if (!Singleton<BiwuMgr>.Instance.IsActive)
        {
            return;
        }

        // With waitForReply the reply type is passed to Send; otherwise null is passed and the
        // reply is only handled by OnSGetBiwuOpponent.
        if (waitForReply)
        {
            OnlineMgr.Ins.Send(new CGetBiWuOpponent(), typeof(SGetBiWuOpponent));
        }
        else
        {
            OnlineMgr.Ins.Send(new CGetBiWuOpponent(), null);
        }
    }

    /// <summary>
    /// 接收比武对手
    /// </summary>
    private void OnSGetBiwuOpponent(SGetBiWuOpponent msg)
    {
        // Any earlier countdown timer is cancelled before a new one starts, so only one timer ever
        // ticks.
        mListOpponent = msg.players;

        if (mRefreshOpponentTimerId != 0)
        {
            TimeUtil.CancelCall(mRefreshOpponentTimerId);
        }
        mRefreshOpponentTimerId = TimeUtil.RepeatCall(1, 1, refreshTimeChangedTimer, null);

        RefreshTime = Time.time;
           
        if (BiwuEvent.OnBiwuRefreshTimeChanged != null)
        {
            BiwuEvent.OnBiwuRefreshTimeChanged();
        }

        if (BiwuEvent.OnBiwuOpponentChanged != null)
        {
            BiwuEvent.OnBiwuOpponentChanged();
        }
    }

    // 1倒数计时器
    private void refreshTimeChangedTimer(params object[] args)
    {
        // Raises the countdown event every second and stops the timer once the interval has
        // passed. The event still fires on that last tick, so listeners see the final state.
        if (Time.time - RefreshTime >= cfg.Consts.BIWU_REFRESH_INTERVAL_TIME)
        {
            if (mRefreshOpponentTimerId != 0)
            {
                TimeUtil.CancelCall(mRefreshOpponentTimerId);
            }
            
            mRefreshOpponentTimerId = 0;
        }

        if (BiwuEvent.OnBiwuRefreshTimeChanged != null)
        {
            BiwuEvent.OnBiwuRefreshTimeChanged();
        }
    }

    private void OnSOpenBiwu(SOpenBiwu msg)
    {
        // Clears the closed-state guard, so the next close sends one new leaderboard request.
        mBiwuInfo.isOpen = true;
        RefreshOpponent(false);
        mRequestedTopRankWhenInactive = false;
    }

    private void OnSCloseBiwu(SCloseBiwu msg)
    {
        mBiwuInfo.isOpen = false;
        RequestTopRank(false);
        mRequestedTopRankWhenInactive = true;
    }

    private void OnSBiwuScoreChanged(SBiwuScoreChanged msg)
    {
        mBiwuInfo.score = msg.score;
        mBiwuInfo.rank = msg.rank;

        if (BiwuEvent.OnBiwuScoreChanged != null)
        {
            BiwuEvent.OnBiwuScoreChanged();
        }

        if (BiwuEvent.OnBiwuRankChanged != null)
        {
            BiwuEvent.OnBiwuRankChanged();
        }
    }

    private void OnSAddEnemy(SAddEnemy msg)
    {  
        mBiwuInfo.enemies.Add(msg.enemy);

        if (BiwuEvent.OnBiwuAddEnemy != null)
        {
            BiwuEvent.OnBiwuAddEnemy(msg.enemy);
        }
    }

    private void OnSRemoveEnemy(SRemoveEnemy msg)
    {
         // Removes only the first matching enemy and leaves the loop at once, because continuing a
         // foreach over a list that has just changed would throw. The remove event fires even when
         // no enemy matched.
         foreach (var enemy in mBiwuInfo.enemies)
         {
             if (msg.roleId == enemy.roleId)
             {
                 mBiwuInfo.enemies.Remove(enemy);
                 break;
             }
         }

        if (BiwuEvent.OnBiwuRemoveEnemy != null)
        {
            BiwuEvent.OnBiwuRemoveEnemy(msg.roleId);
        }
    }

    /// <summary>
    /// 比武排行榜请求
    /// </summary>
    public void RequestTopRank(bool waitForReply)
    {
        // While the mode is closed, only the first leaderboard request goes out; later calls
        // return until an open message resets the guard.
        if (!IsActive && mRequestedTopRankWhenInactive)
        {
            return;
        }

        if (waitForReply)
        {
            OnlineMgr.Ins.Send(new CBiwuTopRank(), typeof(SBiwuTopRank));
        }
        else
        {
            OnlineMgr.Ins.Send(new CBiwuTopRank(), null);
        }
    }

    /// <summary>
    /// 接收排行榜信息
    /// </summary>
    private void OnSBiwuTopRank(SBiwuTopRank msg)
    {
        // The server's order is replaced: entries are sorted by score, then rank is rewritten from
        // 1 in place on these objects. For example, scores/roleIds (50,3), (80,9), (80,2) become
        // (80,2), (80,9), (50,3), with ranks 1, 2 and 3.
        mListTopRank = msg.players;
        mListTopRank.Sort(new PlayerScoreCompare());

        for (int i = 0; i < mListTopRank.Count; i++)
        {
            mListTopRank[i].rank = i + 1;
        }

        if (BiwuEvent.OnBiwuTopRankChanged != null)
        {
            BiwuEvent.OnBiwuTopRankChanged();
        }
    }

    /// <summary>
    /// 请求挑战
    /// </summary>
    public void Challenge(long roleId, bool isRevenge)
    {
        if (!Singleton<BiwuMgr>.Instance.IsActive)
        {
            return;
        }

        // With too little Naili the purchase flow opens instead and no battle request is sent.
        if (Singleton<RoleMgr>.Instance.Naili < Consts.BIWU_NAILI)
        {
            Utils.BuyNaili();
            return;
        }

        CStartBiwuBattle msg = new CStartBiwuBattle();
        msg.roleId = roleId;
        msg.isRevenge = isRevenge;
        OnlineMgr.Ins.Send(msg, typeof(SBattleStart));
        // The battle type is set after sending, so it is already in place when the awaited
        // SBattleStart reply is handled.
        Singleton<BattleMgr>.Instance.Context.Type = BattleContext.BattleType.Biwu;
    }

    /// <summary>
    /// 挑战后返回战斗结果
    /// </summary>
    private void OnSGainBiwuScore(SGainBiWuScore msg)
    {
        HasFightTip = true;
        LastFightScore = msg.score;
    }
} 


public class PlayerScoreCompare : IComparer<Player>
{
    /// <summary>
    /// Higher score sorts first; equal scores are ordered by roleId in ascending order. For
    /// example, scores 80 and 50 give 50 - 80 &lt; 0, which puts the 80 first.
    /// </summary>
    public int Compare(Player x, Player y)
    {
        if (x.score != y.score)
        {
            return y.score - x.score;
        }
        return x.roleId < y.roleId ? -1 : 1;
    }
}
