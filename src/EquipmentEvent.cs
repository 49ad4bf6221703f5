/*
 * Holds public static delegates for equipment upgrade, compose, decompose, pack and hero equipment
 * changes; listeners attach with += and a null field means nobody listens. Six take an int, two
 * take longs and one takes nothing.
 */
using equipment.msg;
using cfg;
using UnityEngine;
using Net;

/// <summary>
/// 物品事件处理器
/// </summary>
public class EquipmentEvent
{
    public static Utils.IntDelegate OnEquipUpgrade;
    public static Utils.IntDelegate OnEquipCompose;
    public static Utils.IntDelegate OnEquipDecompose;
    public static Utils.VoidDelegate OnEquipChanged;
    /// <summary>
    /// 英雄装备改变
    /// long1为heroId，long2为原先的装备id，long3为现在的装备id
    /// </summary>
    public static Utils.LongDelegate OnHeroEquipChanged;

    public static Utils.LongDelegate OnHeroEquipPropChanged;

    public static Utils.IntDelegate OnEquipInPackAdded;
    public static Utils.IntDelegate OnEquipInPackRemoved; 
    public static Utils.IntDelegate OnAddEquip;
}
