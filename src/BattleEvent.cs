/*
 * Declares a static event hub for the battle: each public static delegate field is a hook that
 * code elsewhere can subscribe to with += and raise by invoking it. The nested delegate types give
 * argument shapes that the Utils delegates don't cover. The fields are shared by the whole process
 * and the class holds no other state.
 */
using UnityEngine;

public class BattleEvent
{
    /// <summary>
    /// Every field starts null and stays null until a handler is added, so raising one with no
    /// subscribers throws NullReferenceException unless the caller checks for null first. Being
    /// static, subscriptions outlive any single battle unless removed with -=.
    /// </summary>
    public static Utils.VoidDelegate OnFightStart;              // 开始战斗
    public static Utils.VoidDelegate OnFightEnd;                // 结束战斗
    public static Utils.VoidDelegate OnBattleFieldLoaded;       // 战场加载完毕
    public static Utils.IntDelegate OnSelectArmy;               //选中武将
    public static Utils.VoidDelegate OnUnselectArmy;            //取消选中武将
    public static Utils.IntDelegate OnArmyPositionChanged;    // 武将位置改变
    /// <summary>
    /// pressed：  选中的Hero
    /// selfPerform：是否自己
    /// result：   攻击结果完成索引
    /// </summary>
    public static Int3BoolDelegate OnPerformSkillResult;  // 战法威力显示
    public static Int3Delegate OnArmyHpChanged;          // HP改变
    public static Utils.VoidDelegate OnBattleFieldCameraPositionChanged;                  // 战场摄影机位置改变
   public static Utils.IntDelegate OnArmyShiqiChanged;
   public static Utils.VoidDelegate OnStartTiming;
   public static Utils.IntDelegate OnArmyRetreat;
   public static Utils.IntDelegate OnArmyAttackRangeChanged;
   public static Utils.VoidDelegate OnReceiveBattleResult;
   public static Utils.IntDelegate OnCreateBackupArmy;
   public static Utils.VoidDelegate OnStrategyUIEnd;  
   public static Int2Delegate OnPerformSkill;
   public static Utils.VoidDelegate OnPerformSkillEnd;
   public static Utils.IntDelegate OnSkillAnimEnd;         //技能动画播放结束
   public static Int2Delegate OnPerformSkillUI;
   public static Utils.VoidDelegate OnPerformSkillUIEnd;
   public static Int2Delegate OnAddEffectStatus;   
   public static Utils.IntDelegate OnArmyTargetDisplay;
   public static IntVectorDelegate OnHeadRealScreenPositionChanged;
   public static IntVectorDelegate OnHeadScreenPositionChanged;  
   public static IntFloat2Delegate OnSkillCoolBegin;
   public static Utils.IntDelegate OnSkillCoolEnd;
   public static Utils.VoidDelegate OnCreateBackupArmyEnd;
   public static Utils.VoidDelegate OnArmyDieEnd;
   public static Utils.VoidDelegate OnSkillPreEffectFinishied;
   public static Utils.BoolDelegate OnPressArmy;
   public static Utils.VoidDelegate OnChangeSceneFinished;

   /// <summary>
   /// These are nested types, so outside code names them BattleEvent.Int2Delegate and so on. The
   /// fields above use the Int2, Int3, Int3Bool, IntVector and IntFloat2 shapes.
   /// </summary>
   public delegate void RoleDelegate(Role role);
   public delegate void StrategyDelegate(bool self, int strategySkillId);
   public delegate void IntFloat2Delegate(int i, float f1, float f2);
   public delegate void Int3Delegate(int i, int j, int k);
   public delegate void Int3BoolDelegate(int i, int j, int k, bool b);
   public delegate void Int2Delegate(int i, int j);
   public delegate void IntVectorDelegate(int id, Vector3 pos);
   public delegate void IntBooleanDelegate(int i, bool b);
}
