/*
 * Holds a hero's state from before an upgrade or evolve, the consumed material heroes, and the
 * resulting hero's id, for the result panel to compare.
 */
using System;
using System.Collections.Generic;
using battlelogic;

public class HeroResult
{
    public enum Type
    {
        Upgrade,
        Evolve
    }

    public List<HeroInfo> materials;
    public int heroTypeId;
    public int level; // 吸收魂魄卡之前的级别
    public string name;
    public int evolve; // 进化前的进化级别
    public int exp;
    public long heroId; // New Hero

    public int addOn;   // 进化加成
    public int zhanli;  // 吸收魂魄卡之前的战力
    public Type type;
}
