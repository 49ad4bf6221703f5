/*
 * Static delegate fields let code broadcast item count changes and item use results with their
 * drop details.
 */
using UnityEngine;
using packages.msg;

public class ItemEvent
{
    public delegate void ItemChangedEvent(int itemId, int num);
    public delegate void UseItemEvent(int itemId, DropDetail dropDetail);

    public static ItemChangedEvent itemChangedEvent;
    public static UseItemEvent OnUseItem = null;
}
