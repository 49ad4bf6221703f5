/*
 * Holds the client-side state for hero searching, filled from server messages that Init subscribes
 * to. It tracks free counts per search id, the diamond search count, the deadline for the next
 * free diamond search and the hero ids from the last search. SearchHeros sends the request. The
 * SSearchHero reply stores the heroes, moves quality-4 heroes to random positions and raises
 * HeroSearchEvent.OnSearchHeros. Closing the session clears the dictionary and hero list.
 */
using System.Collections.Generic;
using UnityEngine;
using battlelogic;

public class HeroSearchEvent
{
    public delegate void IntIntDelegate(int id, int num);

    public static Utils.VoidDelegate OnSearchHeros;
    public static IntIntDelegate OnFreeTimeChanged; // 免费刷新次数有变化时触发此事件
	public static Utils.VoidDelegate OnYuanBaoSearchTimesChanged; // 钻寻访次数变化时触发
}

public class HeroSearchMgr : Singleton<HeroSearchMgr>
{
    /// <summary>
    /// Stays null until the first SSearchInfo arrives, so GetFreeTime, HasFreeSearch and free-count
    /// updates need that message first.
    /// </summary>
    Dictionary<int, int> mDicFreeTime; //存储当前次数
    List<long> mListHeros;

    /// <summary>
    /// 钻石寻访次数
    /// </summary>
    public int YuanBaoSearchTimes { get; protected set; }

    /// <summary>
    /// 下次免费寻访还剩多长的时间
    /// </summary>
    public float NextFreeLeftTime { get; protected set; }

    /// <summary>
    /// Each call adds one more subscription to every message.
    /// </summary>
    public void Init()
    {
        searchhero.msg.SSearchInfo.handler += OnSSearchInfo;
        searchhero.msg.SFreeSearchTimesChanged.handler += OnSFreeSearchTimesChanged;
        searchhero.msg.SSearchHero.handler += OnSSearchHero;
		OnlineEvent.OnCloseSession += OnCloseSession;
		searchhero.msg.SBaoShiSearchTimeChanged.handler += OnYBSearchTimeChanged;
    }

	/// <summary>
	/// Only the collections are cleared; YuanBaoSearchTimes and NextFreeLeftTime keep their values.
	/// </summary>
	void OnCloseSession()
	{
		if (null != mDicFreeTime)
			mDicFreeTime.Clear();
		if (null != mListHeros)
			mListHeros.Clear();
	}

    public List<long> ListHeros
    {
        get
        {
            return mListHeros;
        }
    }

    void OnSSearchInfo(searchhero.msg.SSearchInfo msg)
    {
        mDicFreeTime = new Dictionary<int, int>(msg.freeSearchTimes);
		YuanBaoSearchTimes = msg.singleBaoshiSearchTimes;
		// Stored as an absolute Time.time deadline. If 120 s are left at Time.time 50, the value
		// is 170.
		NextFreeLeftTime = Time.time + msg.freeBaoShiSearchTimeLeft;
    }

    // 寻访后更新免费次数
    void OnSFreeSearchTimesChanged(searchhero.msg.SFreeSearchTimesChanged msg)
    {
        mDicFreeTime[msg.searchId] = msg.value;
        if (HeroSearchEvent.OnFreeTimeChanged != null)
            HeroSearchEvent.OnFreeTimeChanged(msg.searchId, msg.value);

        // The search hint is on if any search id still has free uses or the free diamond timer has
        // expired.
        bool flag = false;
        foreach (var pair in mDicFreeTime)
        {
            if (pair.Value > 0)
            {
                flag = true;
                break;
            }
        }
        if (NextFreeLeftTime - Time.time <= 0)
        {
            flag = true;
        }

        if (RoleEvent.updateHint != null)
        {
            RoleEvent.updateHint(MainPanel.HintType.SearchHint, flag);
        }
    }

    void OnSSearchHero(searchhero.msg.SSearchHero msg)
    {
        if (msg.isFreeBaoShiSearch)
        {
			// The constant is in hours, converted to seconds. A value of 2 gives a deadline 7200 s
			// from now.
			NextFreeLeftTime = cfg.Consts.FREE_BAOSHI_SEARCH_TIME * 60 * 60 + Time.time; //如果是免费的，重置个时间
        }

        mListHeros = new List<long>(msg.heroIds);

        //把绿将随机换到其他位置
        if (mListHeros.Count > 1)
        {
            // Each quality-4 hero is swapped with a random index; a hero moved forward can be
            // reached again and swapped a second time.
            for (int i = 0; i < mListHeros.Count; i++)
            {
                HeroInfo hero = Singleton<HeroMgr>.Instance.GetHero(mListHeros[i]);
                if (hero.Cfg.quality == 4)
                {
                    int toIndex = Utils.Random(0, mListHeros.Count);
                    if (toIndex != i && i != -1)
                    {
                        //交换
                        var tmpHeroIndex = mListHeros[i];
                        mListHeros[i] = mListHeros[toIndex];
                        mListHeros[toIndex] = tmpHeroIndex;
                    }
                }
            }

        }
        if (HeroSearchEvent.OnSearchHeros != null)
            HeroSearchEvent.OnSearchHeros();
    }

    public void SearchHeros(int id, int num)
    {
        searchhero.msg.CSearchHero cmsg = new searchhero.msg.CSearchHero();
        cmsg.searchId = id;
        cmsg.num = num;
		if (id == cfg.Consts.SEARCH_BAOSHI_ID)
        {
            // The free flag is sent only for the diamond search id, and only once the deadline has
            // passed.
            cmsg.isFreeBaoShiSearch = NextFreeLeftTime - Time.time <= 0;
        }
        // The reply type is registered so that the SSearchHero response reaches OnSSearchHero.
        OnlineMgr.Ins.Send(cmsg, typeof(searchhero.msg.SSearchHero));
    }

    public int GetFreeTime(int id)
    {
        // Unknown ids count as having no free uses.
        if (mDicFreeTime.ContainsKey(id))
            return mDicFreeTime[id];
        return 0;
    }

    // 是否还有次数可以免费寻访
    public bool HasFreeSearch()
    {
        foreach (var pair in mDicFreeTime)
        {
            if (pair.Value > 0)
            {
                return true;
            }
        }
        // The free diamond timer counts as a free search even when every per-id count is 0.
        if(NextFreeLeftTime-Time.time <= 0)
        {
            return true;
        }
        return false;
    }

	//钻石
	void OnYBSearchTimeChanged(searchhero.msg.SBaoShiSearchTimeChanged msg)
	{
		// The server value replaces the count before listeners are told.
		YuanBaoSearchTimes = msg.searchTime;
		if (HeroSearchEvent.OnYuanBaoSearchTimesChanged != null)
			HeroSearchEvent.OnYuanBaoSearchTimesChanged();
	}
}
