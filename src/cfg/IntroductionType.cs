///<summary>
///don't edit this file directly.
///V8.3.0
///</summary>
using System;
using Share;
using cfg;


///<summary>
///新手引导类型。
///
///客户端配置表："新手引导总表.xlsx"\"IntroductionCfg"表：【Type】列。
///</summary>
namespace cfg
{
    /// <summary>
    /// 战斗引导,一场战斗中最多存在一个战斗引导
    /// </summary>
    ///<summary>
    ///
    ///序号：0
    ///使用类型：client
    ///</summary>
    public sealed  class IntroductionType
    {
    
       /// <summary>
       /// Values of the introduction table's type column. Per the Battle entry's own note, one
       /// battle holds at most one battle introduction.
       /// </summary>
       public const int Battle = 0;  ///< 战斗引导,一场战斗中最多存在一个战斗引导
       public const int Search = 1;  ///< 寻访系统引导
       public const int Formation = 2;  ///< 阵型系统客户端引导
       public const int Stage = 3;  ///< 副本系统引导
       public const int Upgrade = 4;  ///< 装备系统升级引导
       public const int Award = 5;  ///< 奖励系统客户端引导
       public const int OpenHeroChapter = 6;  ///< 开启武将章节引导
       public const int EvolveHero = 7;  ///< 武将进阶引导
       public const int OpenJiBan = 8;  ///< 武将羁绊开启引导
       /// <summary>
       /// A single introduction covers several pop-ups that appear together.
       /// </summary>
       public const int GetEquip = 9;  ///< 装备获得弹窗引导，为方便同时出现的弹窗只做了一个弹窗引导
       public const int XiuLian = 10;  ///< 修炼弹窗引导
       public const int JiaSu = 11;  ///< 修炼中发生的加速引导
       public const int TuoGuan = 12;  ///< 战斗中托管引导
    }
}
