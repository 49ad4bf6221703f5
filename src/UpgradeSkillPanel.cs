/*
 * Declares a View with a hero id and info, a selected skill id, message ids, a red color prefix
 * and three position lists, overriding the four lifecycle hooks with empty bodies.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using cfg;
using battlelogic;

public class UpgradeSkillPanel : View
{
    private long heroId;
    private HeroInfo heroInfo;
    private int selectedSkillId;

    /// <summary>
    /// Numeric message ids for the hero, money, item and max-level cases.
    /// </summary>
    private static readonly int HERO_NOT_SELECTED = 606;
    private static readonly int NOT_ENOUGH_MONEY = 607;
    private static readonly int NOT_ENOUGH_ITEM = 608;
    private static readonly int SKILL_IS_MAX_LEVEL = 609;

    /// <summary>
    /// Markup color tag, the same form the practice panel uses for red money text, placed before an
    /// item count to draw it red.
    /// </summary>
    private static readonly string ITEM_NOT_ENOUGH_PREFIX = "[ff0000]";//道具不足红色显示

    private List<Vector3> liziPositions = new List<Vector3>();
    private List<Vector3> itemPositions = new List<Vector3>();
    private List<Vector3> initPositions = new List<Vector3>();

    protected override void onInit()
    {

    }

    protected override void onDestroy()
    {
        
    }

    protected override void onShow(object param = null, System.Type childView = null)
    {
        
    }

    protected override void onHide(System.Type childView = null)
    {
        
    }
}
