/*
 * Static delegate fields serve as global arena event hooks; listeners assign handlers, and other
 * code invokes them when data changes.
 */
using UnityEngine;

public class ArenaEvent
{
    public static Utils.IntDelegate reputationChanged = null;
    public static Utils.IntDelegate rankChanged = null;
    public static Utils.IntDelegate exchangeSucc = null;
    public static OnGetJJCOpponent onGetJJCOpponent = null;
    public static Utils.VoidDelegate updateFriendRank = null;
    public static Utils.VoidDelegate showBattleRecordHint = null;

    public delegate void OnGetJJCOpponent(arena.msg.SGetJJOpponent msg);
}
