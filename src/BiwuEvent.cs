/*
 * Holds static callbacks that BiwuMgr raises when Biwu opponents, rank, score, enemies, refresh
 * countdown or leaderboard change.
 */
using UnityEngine;
using static Utils;
using arena.msg;

public class BiwuEvent
{
    public static VoidDelegate OnBiwuOpponentChanged;
    public static VoidDelegate OnBiwuRankChanged;
    public static VoidDelegate OnBiwuScoreChanged;
    public static ObjectDelegate OnBiwuAddEnemy;
    public static LongDelegate OnBiwuRemoveEnemy;
    public static VoidDelegate OnBiwuRefreshTimeChanged;
    public static VoidDelegate OnBiwuTopRankChanged;
}
