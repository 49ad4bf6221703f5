/*
 * Keeps the client-side state of the ranked arena, which the class itself calls TianTi/JJC: rank,
 * reputation, the daily countdown, exchange-shop counters, the cached opponent list and the
 * battle-record list. Init subscribes the private handlers to server messages, and it must run
 * before any of that state is filled. SJJCInfo gives a full snapshot, and the smaller messages
 * patch single fields. After each change a handler raises the matching ArenaEvent callback if one
 * is set. The public methods read this cached state, check exchange limits against config, and
 * send the requests whose replies come back through the same handlers.
 */
using System;
using System.Collections.Generic;
using arena.msg;
using cfg;
using Net;
using static Utils;


public class ArenaMgr : Singleton<ArenaMgr>
{
    /// <summary>
    /// Pairs a battle record with the RealTime.time at which the client received it, so that newer
    /// arrivals can be sorted ahead of older ones.
    /// </summary>
    public class Bundle
    {
        public ChallengeInfo challengeInfo;
        public float syncTime;
        public Bundle(ChallengeInfo challengeInfo, float syncTime)
        {
            this.challengeInfo = challengeInfo;
            this.syncTime = syncTime;
        }
    }

    public class BundleComparer : IComparer<Bundle>
    {
        /// <summary>
        /// Orders bundles by syncTime, newest first, and falls back to challengeInfo.time in
        /// ascending order when the stamps are equal. For example, stamps 5 and 3 give 5 - 3 &gt;
        /// 0, so the result is -1 and the bundle stamped 5 comes first.
        /// </summary>
        public int Compare(Bundle bundle1, Bundle bundle2)
        {
            if (bundle1.syncTime != bundle2.syncTime)
            {
                return bundle1.syncTime - bundle2.syncTime > 0 ? -1 : 1;
            }
            else
            {
                return bundle1.challengeInfo.time - bundle2.challengeInfo.time;
            }
        }
    }
    
    private static readonly float SECONDS_OF_DAY = 86400;
    private static readonly int NOT_ENOUGH_DAILY_CHANGE = 812;
    private static readonly int NOT_ENOUGH_TOTAL_CHANGE = 813;

    private int rank;
    private int reputation;
    /// <summary>
    /// Seconds left as of mSyncDataTime; TimeLeft subtracts the time elapsed since then.
    /// </summary>
    private int timeLeft;
    private float mSyncDataTime;
    private float mSyncRefreshTime;
    private bool gainJJCReputation;
    private bool win;
    private int gainReputation;
    private SGetJJOpponent sGetJjOpponent;
    private bool hasBattleRecord;
    private Dictionary<int, ExchangeInfo> exchangeInfos = new Dictionary<int, ExchangeInfo>();
    private List<Bundle> challengeInfos = new List<Bundle>();

    public int Reputation
    {
        get { return reputation; }
    }

    public int Rank
    {
        get { return rank; }
    }

    public bool HasBattleRecord
    {
        get { return hasBattleRecord; }
    }

    public bool GainJJCReputation
    {
        get { return gainJJCReputation; }
        set { gainJJCReputation = value; }
    }

    public bool Win
    {
        get { return win; }
    }

    public int GainReputation
    {
        get { return gainReputation; }
    }

    /// <summary>
    /// Counts timeLeft down by the time elapsed since the last SJJCInfo. A negative result wraps
    /// once into the next day: timeLeft 100 with 130 seconds elapsed gives -30, which returns
    /// 86370.
    /// </summary>
    public int TimeLeft
    {
        get
        {
            float timeLeftFloat = timeLeft - (RealTime.time - mSyncDataTime);
            return timeLeftFloat < 0 ? (int) (timeLeftFloat + SECONDS_OF_DAY) : (int) timeLeftFloat;
        }
    }

    public List<Bundle> GetBattleRecord()
    {
        return challengeInfos;
    }

    /// <summary>
    /// Each call adds every handler again, so calling this twice would make each message run its
    /// handler twice.
    /// </summary>
    public void Init()
    {
        SJJCInfo.handler += OnSJJCInfo;
        SRankChanged.handler += OnSRankChanged;
        SReputationChanged.handler += OnReputationChanged;
        SExchangeNumChanged.handler += OnSExchangeNumChanged;
        SJJCExchange.handler += OnSJJCExchange;
        SGainReputation.handler += OnSGainReputation;
        SGetJJOpponent.handler += OnSGetJJOpponent;
        battle.msg.SBattleStart.handler += OnSBattleStart;
        SUpdateFriendTianTiRank.handler += OnSUpdateFriendTianTiRank;
        SChallengeInfo.handler += OnSChallengeInfo;
    }

    /// <summary>
    /// A single new record is stamped with the current time, so after sorting it sits ahead of the
    /// records from the last full sync. It also turns the unreviewed flag back on.
    /// </summary>
    private void OnSChallengeInfo(SChallengeInfo msg)
    {
        challengeInfos.Add(new Bundle(msg.info, RealTime.time));
        challengeInfos.Sort(new BundleComparer());
        hasBattleRecord = true;

        if (ArenaEvent.showBattleRecordHint != null)
        {
            ArenaEvent.showBattleRecordHint();
        }
    }

    /// <summary>
    /// Stores the last battle's outcome for the UI; GainJJCReputation has a setter so the flag can
    /// be cleared after the result has been shown.
    /// </summary>
    private void OnSGainReputation(SGainReputation msg)
    {
        gainJJCReputation = true;
        win = msg.win;
        gainReputation = msg.reputation;
    }

    /// <summary>
    /// Zeroing the refresh stamp makes needRefreshOpponent see the whole of RealTime.time as
    /// elapsed, so the next GetOpponent after a battle asks the server again.
    /// </summary>
    private void OnSBattleStart(battle.msg.SBattleStart msg)
    {
        ResetRefreshTime();
    }
    
    private void OnSGetJJOpponent(SGetJJOpponent msg)
    {
        sGetJjOpponent = msg;
        // Starts the refresh period that GetOpponent checks before asking the server again.
        mSyncRefreshTime = RealTime.time;

        if (ArenaEvent.onGetJJCOpponent != null)
        {
            ArenaEvent.onGetJJCOpponent(sGetJjOpponent);
        }
    }

    private void OnSUpdateFriendTianTiRank(SUpdateFriendTianTiRank msg)
    {
        foreach (KeyValuePair<long, int> pair in msg.rankInfo)
        {
            long roleId = pair.Key;
            int rank = pair.Value;
            FriendMgr.Instance.UpdateTianTiRank(roleId, rank);
        }

        if (ArenaEvent.updateFriendRank != null)
        {
            ArenaEvent.updateFriendRank();
        }
    }
    
    /// <summary>
    /// Full snapshot: it replaces rank, reputation, countdown, exchange counters and records, and
    /// restarts the countdown reference point.
    /// </summary>
    private void OnSJJCInfo(SJJCInfo msg)
    {
        rank = msg.info.rank;
        reputation = msg.info.reputation;
        timeLeft = msg.info.timeleft;
        mSyncDataTime = RealTime.time;
        exchangeInfos.Clear();
        // Copies the message's map so that the later in-place updates by OnSExchangeNumChanged and
        // OnSJJCExchange change this copy only.
        exchangeInfos = new Dictionary<int, ExchangeInfo>(msg.info.exchangeMap);
        challengeInfos.Clear();
        foreach (var challengeInfo in msg.info.challengeInfos)
        {
            challengeInfos.Add(new Bundle(challengeInfo, RealTime.time));            
        }
        challengeInfos.Sort(new BundleComparer());

        // A red-dot style flag: it is set only when the server says the records are unreviewed and
        // at least one record exists.
        hasBattleRecord = !msg.info.recordReviewed && challengeInfos.Count > 0;

        if (ArenaEvent.rankChanged != null)
        {
            ArenaEvent.rankChanged(rank);
        }

        if (ArenaEvent.reputationChanged != null)
        {
            ArenaEvent.reputationChanged(reputation);
        }
    }
    
    private void OnSRankChanged(SRankChanged msg)
    {
        rank = msg.rank;
        if (ArenaEvent.rankChanged != null)
        {
            ArenaEvent.rankChanged(rank);
        }
    }

    private void OnReputationChanged(SReputationChanged msg)
    {
        reputation = msg.reputation;
        if (ArenaEvent.reputationChanged != null)
        {
            ArenaEvent.reputationChanged(reputation);
        }
    }

    /// <summary>
    /// Merges the changes into the map: existing ids are overwritten and new ids are added, while
    /// ids missing from the message keep their old counters.
    /// </summary>
    private void OnSExchangeNumChanged(SExchangeNumChanged msg)
    {
        foreach (KeyValuePair<int, ExchangeInfo> pair in msg.info)
        {
            int exchangeId = pair.Key;
            ExchangeInfo exchangeInfo = pair.Value;
            if(exchangeInfos.ContainsKey(exchangeId))
            {
                exchangeInfos[exchangeId] = exchangeInfo;
            }
            else
            {
                exchangeInfos.Add(pair.Key, pair.Value);
            }
        }
    }

    /// <summary>
    /// Returns the money of the first config row whose range covers rank, or 0 when no row does. A
    /// negative endRank leaves the top of the range open, so a row with startRank 11 and endRank -1
    /// matches rank 500.
    /// </summary>
    public int GetRankMoney(int rank)
    {
        foreach (JJCRankCfg rankCfg in JJCRankCfg.GetAll().Values)
        {
            if (rank >= rankCfg.startRank)
            {
                if (rank <= rankCfg.endRank || rankCfg.endRank < 0)
                {
                    return rankCfg.money;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Same range lookup as GetRankMoney, but it returns the row's reputation.
    /// </summary>
    public int GetRankReputation(int rank)
    {
        foreach (JJCRankCfg rankCfg in JJCRankCfg.GetAll().Values)
        {
            if (rank >= rankCfg.startRank)
            {
                if (rank <= rankCfg.endRank || rankCfg.endRank < 0)
                {
                    return rankCfg.reputation;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Negative values in both limits mean unlimited, so the check passes with no server record at
    /// all. Otherwise a record is required: without one the result is false and no alert is shown.
    /// A positive limit with a counter at or below zero shows the matching alert and blocks. A
    /// limit of zero skips its own check.
    /// </summary>
    public bool CanExchange(int exchangeCfgId)
    {
        var cfg = ExchangeCfg.Get(exchangeCfgId);
		if (cfg.dailyExchangeTime < 0 && cfg.totalExchangeTime < 0)
		{
			return true;
		}

        if (exchangeInfos.ContainsKey(exchangeCfgId))
        {
            var exchangeInfo = exchangeInfos[exchangeCfgId];

            if (cfg.dailyExchangeTime > 0 && exchangeInfo.dailyChange <= 0)
            {
                AlertBox.Show(NOT_ENOUGH_DAILY_CHANGE);
                return false;
            }

            if (cfg.totalExchangeTime > 0 && exchangeInfo.totalChange <= 0)
            {
                AlertBox.Show(NOT_ENOUGH_TOTAL_CHANGE);
                return false;
            }

            return true;
        }
        return false;
    }

    private void OnSJJCExchange(SJJCExchange msg)
    {
        var cfg = ExchangeCfg.Get(msg.exchangeId);
		// The stored counters are decremented whenever either limit is non-negative; the fully
		// unlimited case keeps no counters to touch.
		if (cfg.dailyExchangeTime >= 0 || cfg.totalExchangeTime >= 0)
		{
            var exchangeInfo = exchangeInfos[msg.exchangeId];
            exchangeInfo.dailyChange -= 1;
            exchangeInfo.totalChange -= 1;
		}

        if (ArenaEvent.exchangeSucc != null)
        {
            ArenaEvent.exchangeSucc(msg.exchangeId);
        }
    }

    /// <summary>
    /// Returns -1 when the server has sent no counter for this id.
    /// </summary>
    public int GetDailyExchange(int exchangeId)
    {
        if (exchangeInfos.ContainsKey(exchangeId))
        {
            return exchangeInfos[exchangeId].dailyChange;
        }
        return -1;
    }

    public int GetTotalExchange(int exchangeId)
    {
        if (exchangeInfos.ContainsKey(exchangeId))
        {
            return exchangeInfos[exchangeId].totalChange;
        }
        return -1;
    }

    /// <summary>
    /// Asks the server only when nothing is cached yet or the refresh period has passed; otherwise
    /// the UI keeps the opponents already delivered through ArenaEvent.onGetJJCOpponent.
    /// </summary>
    public void GetOpponent()
    {
        if (sGetJjOpponent == null || needRefreshOpponent())
        {
            CGetJJOpponent get = new CGetJJOpponent();
            OnlineMgr.Ins.Send(get, typeof (SGetJJOpponent));
        }
    }

    public void UpdateFriendRank()
    {
        CUpdateFriendTianTiRank upate= new CUpdateFriendTianTiRank();
        OnlineMgr.Ins.Send(upate, typeof(SUpdateFriendTianTiRank));
    }

    /// <summary>
    /// True once at least Consts.TIAN_TI_REFRESH_OPPONENT_TIME seconds have passed since
    /// mSyncRefreshTime.
    /// </summary>
    private bool needRefreshOpponent()
    {
        float refreshSecondsLeft = Consts.TIAN_TI_REFRESH_OPPONENT_TIME - (RealTime.time - mSyncRefreshTime);
        return refreshSecondsLeft <= 0;
    }

    private void ResetRefreshTime()
    {
        mSyncRefreshTime = 0;
    }

    /// <summary>
    /// The flag is cleared locally before the message is sent, so repeated calls send the review
    /// notice only once until a new record arrives.
    /// </summary>
    public void ReviewBattleRecord()
    {
        if (hasBattleRecord)
        {
            hasBattleRecord = false;
            CReviewBattleRecord msg = new CReviewBattleRecord();
            OnlineMgr.Ins.Send(msg);
        }
    }
}
