/*
 * Static callbacks DianJinMgr raises on purchase-count updates and purchase results.
 */
using UnityEngine;

public class DianJinEvent {

	public static Utils.VoidDelegate OnBuyTimeChanged;
	public static Utils.Int2Delegate OnBuyMoney;
}
