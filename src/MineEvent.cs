/// <summary>
/// Static callbacks that MineMgr raises after it applies mine server messages; each stays null
/// until a listener subscribes, so MineMgr null-checks before invoking.
/// </summary>
public class MineEvent
{
	// 挖矿完成
	public static Utils.IntDelegate OnMineExploitFinished;

	// 投资开始
	public static Utils.LongDelegate OnMineExploitStart;

	// 矿被勘探
	public static Utils.VoidDelegate OnExploreMine;

	// 放弃被勘探到的矿
	public static Utils.VoidDelegate OnGiveUpExploredMine;

	// 设置阵型
	public static Utils.LongDelegate OnSetMineFormation;

	// 抢矿币恢复倒计时改变
	public static Utils.IntDelegate OnUpdateRobTokenTimeChanged;

	// 抢矿币恢复
	public static Utils.IntDelegate OnRobTokenChanged;

	// 抢矿币被抢
	public static Utils.IntDelegate OnGetAwardRobToken;
}
