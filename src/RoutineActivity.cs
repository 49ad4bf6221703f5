/*
 * Holds the client-side state of three periodic activities and the static callbacks raised when
 * that state changes. Each activity keeps its open flag and timing in the shared base, plus a
 * progress counter and the set of reward ids already claimed. A manager fills these objects from
 * server messages and then invokes the matching callbacks.
 */
using System.Collections.Generic;

public class RoutieActivity
{
    public bool isOpen;
    /// <summary>
    /// Stored as a deadline in milliseconds on the realtime-since-startup clock, not as a remaining
    /// duration.
    /// </summary>
    public long leftTime;
    public long startTime;
    public long endTime;
}

public class XingyunJialin : RoutieActivity
{
    public int yuanbaoUsed;
    /// <summary>
    /// Ids of reward tiers already claimed; a tier is claimable when its threshold is reached and
    /// its id is absent here.
    /// </summary>
    public HashSet<int> setRewarded = new HashSet<int>();
}

public class ChongzhiSongli : RoutieActivity
{
    public int yuanbaoCharged;
    /// <summary>
    /// Claimable bonus amount; it grows by a tenth of each charge increase and is reset to zero
    /// once claimed.
    /// </summary>
    public int bonus;
    public HashSet<int> setRewarded = new HashSet<int>();
}

public class XiulianDashi : RoutieActivity
{
    public int num;
    public HashSet<int> setRewarded = new HashSet<int>();
}

public class RoutineActivityEvent
{
    /// <summary>
    /// Receives the claimed tier id and the drop details from the server reply.
    /// </summary>
    public delegate void GetRewardDelegate(int id, packages.msg.DropDetail dropDetail);

    public static GetRewardDelegate OnGetChongzhisongliReward;
    public static Utils.VoidDelegate OnUpdateChongzhisongliInfo;
    public static Utils.IntDelegate OnGetChongzhisongliBonus;
    public static Utils.VoidDelegate OnUpdateChongzhisongliHint;

    public static GetRewardDelegate OnGetXingyunjialinReward;
    public static Utils.VoidDelegate OnUpdateXingyunjialinInfo;
    public static Utils.VoidDelegate OnUpdateXingyunjialinHint;

    public static GetRewardDelegate OnGetXiuliandashiReward;
    public static Utils.VoidDelegate OnUpdateXiuliandashiInfo;
    public static Utils.VoidDelegate OnUpdateXiuliandashiHint;

    public static Utils.VoidDelegate OnActivityEnd;
    public static Utils.VoidDelegate OnActivityStart;
}
