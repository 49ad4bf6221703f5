/*
 * Keeps the client-side shop state. Init subscribes to the server shop messages and groups every
 * ShopCfg entry into per-page id lists, sorted by page and then by order. While doing so it
 * records the food and naili items and the yueka set by config type. Server messages then fill
 * three tables: limited-item purchase counts, all-item purchase counts and yueka days left.
 * OnSBuyItem also updates those tables locally after each purchase before raising
 * ShopEvent.onSBuyItem. The price and limit queries combine those counts with ShopCfg, PriceCfg
 * and the player's VIP rights, so their answers reflect whatever the tables currently hold.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using shop.msg;
using Net;

public class ShopMgr : Singleton<ShopMgr> {
	const int YUANBAO_INDEX = 1;
	const int FOOD_INDEX = 2;
	const int TXT_GET_FOOD = 814;
	private Dictionary<int, LinkedList<int>> shopItems = new Dictionary<int, LinkedList<int>> ();//记录页码与商品列表的对应关系
	private Dictionary<int, int> buyItemInfo = new Dictionary<int, int> ();//记录玩家已购买的次数不限次数的商品id 不会记录不限次数商品的购买量
	/// <summary>
	/// Days left per yueka item id; each SYuekaInfo replaces it, and each yueka purchase adds 29 to
	/// it.
	/// </summary>
	private Dictionary<int, int> yuekaInfo = new Dictionary<int, int>();
	private Dictionary<int, int> totalBuyItemInfo = new Dictionary<int, int> ();//记录所有物品购买量
	private HashSet<int> yuekaIdSet = new HashSet<int>();
	public int FoodItemId {
		get;
		protected set;
	}
	public int NailiItemId {
		get;
		protected set;
	}
	public bool CanCharge {
		get;
		protected set;
	}
	/// <summary>
	/// Call once before any query: a second call would subscribe the handlers again and append
	/// every id to its page list a second time.
	/// </summary>
	public void Init () {
		SBuyItem.handler+=OnSBuyItem;
		SBuyItemInfo.handler+=OnSBuyItemInfo;
		SClearBuyItemInfo.handler+=OnSClearBuyItemInfo;
		SYuekaInfo.handler+=OnSYuekaInfo;
		OnlineEvent.OnCloseSession += OnCloseSession;
		SSetChargeEnable.handler+=OnSSetChargeEnable;
		CanCharge = cfg.Consts.CHARGE_ENABLED;
		List<cfg.ShopCfg> cfgList = new List<cfg.ShopCfg>(cfg.ShopCfg.GetAllList ());
		// Sorting first makes each page list follow the config order field. If several entries
		// share type 2 or 4, the last one in that order sets the id.
		cfgList.Sort (new ShopCfgComparer ());
		foreach (cfg.ShopCfg shopCfg in cfgList) {
			if (shopCfg.type==FOOD_INDEX) {
				FoodItemId=shopCfg.id;
			}
			if (shopCfg.type==4) {
				NailiItemId=shopCfg.id;
			}
			if (shopCfg.type==6) {
				yuekaIdSet.Add(shopCfg.id);
			}
			int currentPage=shopCfg.page;
			LinkedList<int> currentList =null;
			if (shopItems.ContainsKey (currentPage)) {
				currentList=shopItems[currentPage];
			} else {
				currentList=new LinkedList<int>();
				shopItems.Add(currentPage,currentList);
			}
			currentList.AddLast(shopCfg.id);
		}

	}

	void OnSYuekaInfo(shop.msg.SYuekaInfo msg) {
		yuekaInfo.Clear ();
		foreach (var kvp in msg.info) {
			yuekaInfo.Add (kvp.Key, kvp.Value.dayLeft);
		}
	}

	public int GetYueKaDayLeft (int itemId) {
		if (yuekaInfo.ContainsKey (itemId)) {
			return yuekaInfo[itemId];
		}
		return 0;
	}

	public int GetYueKaDayLeft () {
		// Returns the days of whichever yueka id the set yields first, or 0 when no yueka is
		// configured.
		if (yuekaIdSet.Count>0) {
			foreach (int id in yuekaIdSet) {
				return GetYueKaDayLeft(id);
			}
		}
		return 0;
	}

	public bool IsYueKa (int id) {
		return yuekaIdSet.Contains(id);
	}

	void OnCloseSession () {
		// Only the limited-item counts are dropped; totalBuyItemInfo keeps its values until the
		// next SBuyItemInfo replaces it.
		buyItemInfo.Clear ();
	}

	public LinkedList<int> GetYuanBaoItems () {
		// Throws KeyNotFoundException if no config entry has page 1; GetFoodItems behaves the same
		// for page 2.
		return shopItems[YUANBAO_INDEX];
	}

	public LinkedList<int> GetFoodItems () {
		return shopItems[FOOD_INDEX];
	}
	
	private void OnSBuyItem (shop.msg.SBuyItem msg) {
		int shopItemId=msg.id;
		cfg.ShopCfg temp = cfg.ShopCfg.Get (shopItemId);
		

		// Currency 1 reports the payment to the platform with the price multiplied by 100, and
		// currency 0 shows an alert with the item quantity.
		if (temp.currency==1) {
			Singleton<PlatformMgr>.Instance.OnPaySuccess(OnlineMgr.Ins.UserId,msg.orderId, temp.price*100,cfg.Consts.TALKING_DATA_CURRENCY);
		}
		if (temp.currency==0) {
			AlertBox.Show(Utils.GetString(TXT_GET_FOOD,temp.num));
		}
		
		// Only items with a positive buyLimit are counted here, so GetItemPrice and GetItemBuyTime
		// see 0 for unlimited items.
		if (temp.buyLimit>0) {
			if (buyItemInfo.ContainsKey (shopItemId)) {
				buyItemInfo[shopItemId]=buyItemInfo[shopItemId]+1;
			} else {
				buyItemInfo.Add (shopItemId,1);
			}
		}

		// Every purchase is counted here, which turns IsFirstPay(itemId) false from now on.
		if (totalBuyItemInfo.ContainsKey (msg.id)) {
			totalBuyItemInfo[msg.id]=totalBuyItemInfo[msg.id]+1;
		} else {
			totalBuyItemInfo.Add(msg.id,1);
		}

		if (IsYueKa (shopItemId)) {
			if(yuekaInfo.ContainsKey(shopItemId)) {
				yuekaInfo[shopItemId]=yuekaInfo[shopItemId]+29;
			} else {
				yuekaInfo.Add(shopItemId,29);
			}
		}
		if (ShopEvent.onSBuyItem!=null) {
			ShopEvent.onSBuyItem(msg.id);
		}
	}

	public bool IsFirstPay () {
		return Singleton<RoleMgr>.Instance.TotalPay==0;
	}

	public bool IsFirstPay (int itemId) {
		// True until the server or a local purchase records a count for this id.
		return !totalBuyItemInfo.ContainsKey (itemId);
	}

	void OnSBuyItemInfo (shop.msg.SBuyItemInfo msg) {
		// Both tables are rebuilt from scratch, so local increments made before this message are
		// overwritten by the server values.
		buyItemInfo.Clear ();
		foreach (var item in msg.buyItemInfo) {
			buyItemInfo.Add (item.Key,item.Value);
		}

		totalBuyItemInfo.Clear ();
		foreach (var item in msg.totalBuyItemInfo) {
			totalBuyItemInfo.Add (item.Key,item.Value);
		}
	}

	public int GetItemBuyTime (int itemId) {
		if (buyItemInfo.ContainsKey (itemId)) {
			return buyItemInfo[itemId];
		} else {
			return 0;
		}
	}

	public int GetFoodBuyTime () {
		if (buyItemInfo.ContainsKey (FoodItemId)) {
			return buyItemInfo [FoodItemId];
		} else {
			return 0;
		}
	}

	public int GetFoodMaxBuyTime () {
		return GetItemBuyLimit(FoodItemId);
	}

	public int GetFoodPrice () {
		return GetItemPrice (FoodItemId);
	}
	public int GetFoodNum () {
		cfg.ShopCfg shopCfg=cfg.ShopCfg.Get (FoodItemId);
		return shopCfg.num;
	}

	public int GetNailiBuyTime () {
		if (buyItemInfo.ContainsKey (NailiItemId)) {
			return buyItemInfo [NailiItemId];
		} else {
			return 0;
		}
	}
	public int GetNailiMaxBuyTime () {
		return GetItemBuyLimit(NailiItemId);
	}
	public int GetNailiPrice () {
		return GetItemPrice (NailiItemId);
	}
	public int GetNailiNum () {
		cfg.ShopCfg shopCfg=cfg.ShopCfg.Get (NailiItemId);
		return shopCfg.num;
	}

	void OnSClearBuyItemInfo (shop.msg.SClearBuyItemInfo msg) {
		buyItemInfo.Clear ();
		if (ShopEvent.onClearItemBuyTime!=null) {
			ShopEvent.onClearItemBuyTime ();
		}
	}

	public int GetItemPrice (int itemId) {
		cfg.ShopCfg shopCfg=cfg.ShopCfg.Get (itemId);
		
		// With a price table, the purchase count indexes the list and is clamped to the last
		// entry. For example, prices [10,20,50] with 1 purchase give 20, and with 5 purchases give
		// 50.
		if (shopCfg.priceCfgId>0) {
			cfg.PriceCfg priceCfg = cfg.PriceCfg.Get(shopCfg.priceCfgId);
			int itemBuyTime = 0;
			if (buyItemInfo.ContainsKey (itemId)) {
				itemBuyTime=buyItemInfo[itemId];
			}
			if (itemBuyTime < priceCfg.prices.Count) {
				return priceCfg.prices[itemBuyTime];
			} else {
				return priceCfg.prices[priceCfg.prices.Count-1];
			}
		} else {
			// Without a price table, the price grows linearly. For example, price 100,
			// priceIncreasement 10 and 3 purchases give 130.
			if (shopCfg.priceIncreasement == 0) {
				return shopCfg.price;
			}
			if (buyItemInfo.ContainsKey (itemId)) {
				return shopCfg.price + shopCfg.priceIncreasement * buyItemInfo [itemId];

			} else {
				return shopCfg.price;
			}
		}
	}
	

	public void Buy (int shopItemId) {
		CBuyItem req=new CBuyItem ();
		req.id=shopItemId;
		OnlineMgr.Ins.Send (req,typeof(SBuyItem));
	}

	



	/// <summary>
	/// Returns -1 for unlimited. Types 2, 4 and 5 take their limit from VIP rights at indexes 0, 1
	/// and 8 instead of from buyLimit.
	/// </summary>
	public int GetItemBuyLimit (int itemId) {
		cfg.ShopCfg shopCfg=cfg.ShopCfg.Get (itemId);
		
		if (shopCfg.buyLimit < 0) {
			return -1;
		}
		if (shopCfg.type == 2) {//购买粮草频率
			return GetVipBuyTime(0);
		}
		if (shopCfg.type == 4) {//购买耐力频率
			return GetVipBuyTime(1);
		}
		if (shopCfg.type==5) {
			return GetVipBuyTime(8);
		}
		return shopCfg.buyLimit;
	}

	public int GetVipBuyTime (int type) {
		cfg.VipCfg vipCfg = cfg.VipCfg.Get (Singleton<RoleMgr>.Instance.VipLevel);
		return vipCfg.rights [type];
	}

	public int GetResetHeroPrice(int num) {
		return GetPrice(3,num);
	}

	public int GetResetZhuanJiPrice(int num) {
		return GetPrice(4,num);
	}

	public int GetBuyJingYanPrice(int num) {
		return GetPrice(6,num);
	}

	public int GetBuyJinQianPrice(int num) {
		return GetPrice(7,num);
	}

	public int GetRerefeshJiangHunPrice(int num) {
		return GetPrice(2,num);
	}

	public int GetExplorePrice(int num) {
		return GetPrice(10,num);
	}

	public int GetPrice(int shopPriceType,int num) {
		// Uses the first PriceCfg whose type matches, with num clamped to the last entry. For
		// example, prices [5,10] with num 3 give 10. Returns 0 when no type matches.
		foreach (var item in cfg.PriceCfg.GetAllList()) {
			if (item.type==shopPriceType) {
				if (num<item.prices.Count){
					return item.prices[num];
				} else {
					return item.prices[item.prices.Count-1];
				}
			}
		}
		return 0;
	}
	#region 
	void OnSSetChargeEnable (shop.msg.SSetChargeEnable msg) {
		CanCharge = msg.enable;
	}
	#endregion



	class ShopCfgComparer : IComparer<cfg.ShopCfg> {
		public int Compare (cfg.ShopCfg cfg1, cfg.ShopCfg cfg2) {
            if (cfg1.page != cfg2.page)
            {
                // Orders by page, then by order within a page.
                return cfg1.page - cfg2.page;
            }
			return cfg1.order-cfg2.order;
		}
	}
	
}
