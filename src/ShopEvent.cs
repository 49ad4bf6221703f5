/*
 * Holds static callbacks that ShopMgr raises after a purchase or a buy-count reset.
 */
using UnityEngine;

public class ShopEvent {
    public delegate void OnSBuyItem(int itemId);
    public delegate void OnClearItemBuyTime();
    public static OnSBuyItem onSBuyItem;
    public static OnClearItemBuyTime onClearItemBuyTime;
}
