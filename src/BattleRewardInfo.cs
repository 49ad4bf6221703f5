public sealed class BattleRewardInfo
{
    public int id;
    /** 奖励类型  battle.csv 里的 drop1类型  **/
    public int dropType;
}
