/*
 * Holds display options for a hero view: drag permission, the hero id list and whether a default
 * selection is made.
 */
using System;
using cfg;

public class HeroViewParam
{
    //在阵容面板里控制武将是否允许拖放
    public bool dragable;
    public System.Collections.Generic.List<System.Int64> heroList;
    public bool defaultSelect = false;

    /// <summary>
    /// Every argument is optional, so new HeroViewParam() gives a non-draggable view with no list.
    /// </summary>
    public HeroViewParam(bool dragable = false, System.Collections.Generic.List<System.Int64> heros = null, bool defaultSelect = false)
    {
        this.dragable = dragable;
        heroList = heros;
        this.defaultSelect = defaultSelect;
    }
}
