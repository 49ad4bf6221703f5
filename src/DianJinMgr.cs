/*
 * Keeps the server's count of money purchases and prices the next one. Init subscribes to info and
 * purchase replies and caches the price entry of type 8. The handlers store timeNum and raise
 * DianJinEvent callbacks, and GetCost maps a count through BuyMoneyCfg tiers to a price.
 */
using UnityEngine;
using cfg;
using activity.msg;
using Net;

public class DianJinMgr : Singleton<DianJinMgr> {

	public int BuyTime { get; protected set; }
	
	private PriceCfg mPriceCfg;
	
	public void Init () {
		SBuyMoneyInfo.handler += OnSBuyMoneyInfo;
		SBuyMoney.handler += OnSBuyMoney;
		
		foreach(PriceCfg tempItem in PriceCfg.GetAllList()){
			if(tempItem.type == 8){
				mPriceCfg = tempItem;
				break;
			}
		}
	}
	
	void OnSBuyMoneyInfo(SBuyMoneyInfo msg)
	{
		BuyTime = msg.timeNum;
		if(DianJinEvent.OnBuyTimeChanged != null)
			DianJinEvent.OnBuyTimeChanged();
	}
	
	void OnSBuyMoney(SBuyMoney msg)
	{
		// The count is stored before either callback fires, so listeners read the new BuyTime.
		BuyTime = msg.timeNum;
		if(DianJinEvent.OnBuyMoney != null)
			DianJinEvent.OnBuyMoney(msg.money, msg.times);
		if(DianJinEvent.OnBuyTimeChanged != null)
			DianJinEvent.OnBuyTimeChanged();
	}
	
	public int GetMaxBuyTime()
	{
		int vipLevel = Singleton<RoleMgr>.Instance.VipLevel;
		return VipCfg.Get(vipLevel).rights[11];
	}
	
	public int GetCost(int buyTime){
		
		int tempId = GetBuyMoneyCfgId(buyTime);
		// Tier ids serve as 1-based positions in prices: id 2 reads prices[1].
		return mPriceCfg.prices[tempId - 1];
	}
	
	/// <summary>
	/// Clamps the count to the VIP cap, then takes the first tier whose buyTimes is at least the
	/// count. For example, with tiers of 1, 5 and 10, a count of 3 picks the 5 tier, and a count
	/// past every tier falls back to the last entry.
	/// </summary>
	public int GetBuyMoneyCfgId(int buyTime)
	{
		int tempId = -1;
		int maxBuyTime = GetMaxBuyTime();
		if(buyTime > maxBuyTime)
		{
			buyTime = maxBuyTime;
		}
		foreach(BuyMoneyCfg tempItem in BuyMoneyCfg.GetAllList())
		{
			if(buyTime <= tempItem.buyTimes){
				tempId = tempItem.id;
				break;
			}
		}
		if(tempId == -1){ 
			tempId = BuyMoneyCfg.GetAllList()[BuyMoneyCfg.GetAllList().Count - 1].id;
		}
		return tempId;
	}
	
	public void BuyMoney(){
		
		// With BuyTime 5 and a cap of 5, nothing is sent.
		if(BuyTime + 1 > GetMaxBuyTime())
		{
			return;
		}
		
		OnlineMgr.Ins.Send(new CBuyMoney(), typeof(SBuyMoney));
	}
}
