using UnityEngine;

/// <summary>
/// Static hooks that RoleMgr raises when the emperor's values change, and that the managers raise to
/// light or clear a red hint on the main screen. Each is null while nothing listens, so raise it only
/// after a null check.
/// </summary>
public class RoleEvent
{
	/// <summary>
	/// Turns one main-screen hint on (show true) or off.
	/// </summary>
	public delegate void UpdateHintDelegate(MainPanel.HintType hintType, bool show);

	public static Utils.IntDelegate levelChanged;		// 新等级
	public static Utils.IntDelegate expChanged;			// 新经验
	public static Utils.LongDelegate moneyChanged;		// 新铜钱数
	public static Utils.IntDelegate yuanbaoChanged;		// 新元宝数
	public static Utils.IntDelegate foodChanged;		// 新粮草数
	public static Utils.IntDelegate nailiChanged;		// 新耐力数
	public static Utils.IntDelegate hunliChanged;		// 新魂力数

	/// <summary>
	/// Milliseconds until the next food or stamina point, e.g. 300000 right after one was made; 0
	/// once the value is full.
	/// </summary>
	public static Utils.IntDelegate OnUpdateFoodTimeChanged;
	public static Utils.IntDelegate OnUpdateNailiTimeChanged;

	public static UpdateHintDelegate updateHint;
}
