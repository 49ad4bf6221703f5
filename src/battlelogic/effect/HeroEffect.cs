/*
 * Defines hero skill effects that attach to an Army. attach either acts at once or registers the
 * effect by handler interface on the target, so the matching handler method can be invoked later;
 * detach unregisters it and takes back any stat change still applied. Effects that move HP record
 * pending changes with changeHp, then commit one army's change and queue a battle.msg.HpChanged
 * with Battle.Instance.addScript. Several effects are one-shot and call detach from inside their
 * own handler. Others keep a changed field so that exactly the bonus they added can be removed.
 * Each class is built from a config argument list by its static CreateObject.
 */
using System.Collections.Generic;
using cfg;

namespace battlelogic.effect
{
public sealed class RecoverOnTargetDead : HeroEffect, battlelogic.handler.AfterPerformSkill
{
	/// <summary>
	/// x is in ten-thousandths of the releaser's stat 2: x = 1500 with a stat of 6000 restores 6000
	/// * 1500 / 10000 = 900.
	/// </summary>
	private int x;
	
	public RecoverOnTargetDead(int x)
	{
		this.x = x;
	}
	
	public override void attach(Army releaser, Army target)
	{
		// It does not remove itself after healing, so it can fire on every skill until detach.
		target.regisHandler<battlelogic.handler.AfterPerformSkill>(this);
	}
	
	public override void detach(Army target)
	{
		target.unregisHandler<battlelogic.handler.AfterPerformSkill>(this);
	}
	
	public void afterPerform(Army releaser, Army target, Skill skill, bool baoji)
	{
		// Only the kill case heals. getHpChange is read before commitAndGetHpChange, so the
		// message carries both the pending change and the committed value for the releaser.
		if(target.isDead())
		{
			int hpValue = releaser.getValue(2) * x / 10000;
			releaser.changeHp(hpValue);
			
			battle.msg.HpChanged msg = new battle.msg.HpChanged();
			msg.id = releaser.Id;
			msg.hp = releaser.getHpChange();
			msg.realHpChange = releaser.commitAndGetHpChange();
			Battle.Instance.addScript(2, msg);
		}
	}
	
	/// <summary>
	/// Arguments are read by position from the config list; a shorter list makes the List indexer
	/// throw ArgumentOutOfRangeException.
	/// </summary>
	public static RecoverOnTargetDead CreateObject(List<int> args)
	{
		return new RecoverOnTargetDead(args[0]);
	}
}

/** 血高时降低伤害 */
public class ReduceBeDamagePercentOnHigherHp : HeroEffect, battlelogic.handler.BeforeBePerformSkill, battlelogic.handler.AfterBePerformSkill
{
	private int x;
	
	/// <summary>
	/// changed pairs beforeBePerform with afterBePerform, so the +x on stat 7 is added at most once
	/// and taken off by the next afterBePerform.
	/// </summary>
	private bool changed;
	
	public ReduceBeDamagePercentOnHigherHp(int x)
	{
		this.x = x;
	}
	
	public override void attach(Army releaser, Army target)
	{
		changed = false;
		target.regisHandler<battlelogic.handler.BeforeBePerformSkill>(this);
		target.regisHandler<battlelogic.handler.AfterBePerformSkill>(this);
	}
	
	public override void detach(Army target)
	{
		target.unregisHandler<battlelogic.handler.BeforeBePerformSkill>(this);
		target.unregisHandler<battlelogic.handler.AfterBePerformSkill>(this);
		changed = false;
	}
	
	public void beforeBePerform(Army releaser, Army target, Skill skill)
	{
		// Applies only while the attacker's current HP is below the target's. For example,
		// releaser 300 and target 800 adds x to stat 7 for this one hit.
		if(!changed && releaser.getHp() < target.getHp())
		{
			target.addPercent(7, x);
			changed = true;
		}
	}
	
	public void afterBePerform(Army releaser, Army target, Skill skill, bool baoji)
	{
		// Removes exactly what beforeBePerform added; if the HP check failed, changed is false and
		// nothing is subtracted.
		if(changed)
		{
			target.addPercent(7, -x);
			changed = false;
		}
	}
	
	public static ReduceBeDamagePercentOnHigherHp CreateObject(List<int> args)
	{
		return new ReduceBeDamagePercentOnHigherHp(args[0]);
	}
}

/** 血低时降低伤害 */
public class ReduceBeDamagePercentOnLowerHp : HeroEffect, battlelogic.handler.BeforeBePerformSkill, battlelogic.handler.AfterBePerformSkill
{
	private int x;
	
	private bool changed;
	
	public ReduceBeDamagePercentOnLowerHp(int x)
	{
		this.x = x;
	}
	
	public override void attach(Army releaser, Army target)
	{
		changed = false;
		target.regisHandler<battlelogic.handler.BeforeBePerformSkill>(this);
		target.regisHandler<battlelogic.handler.AfterBePerformSkill>(this);
	}
	
	public override void detach(Army target)
	{
		target.unregisHandler<battlelogic.handler.BeforeBePerformSkill>(this);
		target.unregisHandler<battlelogic.handler.AfterBePerformSkill>(this);
		changed = false;
	}
	
	public void beforeBePerform(Army releaser, Army target, Skill skill)
	{
		// Mirror of the higher-HP variant: applies when the attacker has more current HP than the
		// target, e.g. releaser 800 and target 300. Equal HP triggers neither class.
		if(!changed && releaser.getHp() > target.getHp())
		{
			target.addPercent(7, x);
			changed = true;
		}
	}
	
	public void afterBePerform(Army releaser, Army target, Skill skill, bool baoji)
	{
		if(changed)
		{
			target.addPercent(7, -x);
			changed = false;
		}
	}
	
	public static ReduceBeDamagePercentOnLowerHp CreateObject(List<int> args)
	{
		return new ReduceBeDamagePercentOnLowerHp(args[0]);
	}
}

/** 受到伤害时，x%概率减少y%伤害 */
public sealed class ReduceDamageOnBeAttack : HeroEffect, battlelogic.handler.BePerformSkill
{
	private int x;
	private int y;
	
	public ReduceDamageOnBeAttack(int x, int y)
	{
		this.x = x;
		this.y = y;
	}
	
	public override void attach(Army releaser, Army target)
	{
		target.regisHandler<battlelogic.handler.BePerformSkill>(this);
	}
	
	public override void detach(Army target)
	{
		target.unregisHandler<battlelogic.handler.BePerformSkill>(this);
	}
	
	public void bePerform(Army releaser, Army target, Skill skill, bool baoji)
	{
		// x is a percent chance checked against Battle.rand100(); y is the percent of the pending
		// loss given back.
		if(Battle.rand100() < x)
		{
			int hpChange = target.getHpChange();
			if(hpChange < 0) // 扣血
			{
				// Works on the uncommitted change from this hit: hpChange -500 with y = 30 gives
				// dHp 150, so the net loss becomes 350. A zero or positive pending change is left
				// alone.
				int dHp = -hpChange * y / 100;
				target.changeHp(dHp);
			}
		}
	}
	
	public static ReduceDamageOnBeAttack CreateObject(List<int> args)
	{
		return new ReduceDamageOnBeAttack(args[0], args[1]);
	}
}

/** 战争俘虏 */
public class ReduceMainDamageOnAlive : HeroEffect, battlelogic.handler.OnHpChange
{
	private int x;
	/// <summary>
	/// changed is true while the friendly main army carries this effect's +x on stat 7. Both
	/// onChange and detach check it, so the bonus is removed once.
	/// </summary>
	private bool changed;
	
	public ReduceMainDamageOnAlive(int x)
	{
		this.x = x;
	}
	
	public override void attach(Army releaser, Army target)
	{
		target.regisHandler<battlelogic.handler.OnHpChange>(this);
		
		// The bonus goes on the friendly main army, not on the holder. With no main army, nothing
		// is added and changed stays false.
		Army main = Battle.Instance.getFriendMainArmy(target);
		if(main != null)
		{
			main.addPercent(7, x); // % 
			changed = true;
		}
	}
	
	public override void detach(Army target)
	{
		target.unregisHandler<battlelogic.handler.OnHpChange>(this);
		
		if(changed)
		{
			Army main = Battle.Instance.getFriendMainArmy(target);
			if(main != null)
			{
				main.addPercent(7, -x);
			}
			changed = false;
		}
	}
	
	public void onChange(Army army)
	{
		// When the holder dies the main army's bonus is withdrawn early, so a later detach finds
		// changed false and does not subtract again.
		if(changed && army.isDead())
		{
			Army main = Battle.Instance.getFriendMainArmy(army);
			if(main != null)
			{
				main.addPercent(7, -x);
				changed = false;
			}
		}
	}
	
	public static ReduceMainDamageOnAlive CreateObject(List<int> args)
	{
		return new ReduceMainDamageOnAlive(args[0]);
	}
}

/** 清除所有增益状态 */
public sealed class RemoveAllBuff : HeroEffect
{
	public RemoveAllBuff()
	{
	}
	
	/// <summary>
	/// Acts once at attach time and has nothing to undo, so detach is empty and CreateObject
	/// ignores its arguments.
	/// </summary>
	public override void attach(Army releaser, Army target)
	{
		target.removeAllBuff();
	}
	
	public override void detach(Army target)
	{
	}
	
	public static RemoveAllBuff CreateObject(List<int> args)
	{
		return new RemoveAllBuff();
	}
}

/** 清除所有负面状态 */
public sealed class RemoveAllDeBuff : HeroEffect
{
	public RemoveAllDeBuff()
	{
		
	}
	
	public override void attach(Army releaser, Army target)
	{
		target.removeAllDeBuff();
	}
	
	public override void detach(Army target)
	{

	}
	
	public static RemoveAllDeBuff CreateObject(List<int> args)
	{
		return new RemoveAllDeBuff();
	}
}

/** 移除随机的增益状态 */
public sealed class RemoveRandBuff : HeroEffect
{
	public RemoveRandBuff()
	{
	}
	
	public override void attach(Army releaser, Army target)
	{
		// The army chooses which buff to remove; as with the other removal effects, detach
		// restores nothing.
		target.removeRandomBuff();
	}
	
	public override void detach(Army target)
	{
	}
	
	public static RemoveRandBuff CreateObject(List<int> args)
	{
		return new RemoveRandBuff();
	}
}

/** 移除随机1个负面状态 */
public sealed class RemoveRandDebuff : HeroEffect
{
	public RemoveRandDebuff()
	{
		
	}
	
	public override void attach(Army releaser, Army target)
	{
		target.removeRandomDebuff();
	}
	
	public override void detach(Army target)
	{
	}
	
	public static RemoveRandDebuff CreateObject(List<int> args)
	{
		return new RemoveRandDebuff();
	}
}

/** 移除随机状态 */
public sealed class RemoveRandStatus : HeroEffect
{
	public RemoveRandStatus()
	{
		
	}
	
	public override void attach(Army releaser, Army target)
	{
		target.removeRandomStatus();
	}
	
	public override void detach(Army target)
	{
	}
	
	public static RemoveRandStatus CreateObject(List<int> args)
	{
		return new RemoveRandStatus();
	}
}

/** 自残 */
public sealed class SelfHpAttack : HeroEffect, battlelogic.handler.BePerformSkill
{
	private int x;
	private int y;
	
	public SelfHpAttack(int x, int y)
	{
		this.x = x;
		this.y = y;
	}
	
	public override void attach(Army releaser, Army target)
	{
		target.regisHandler<battlelogic.handler.BePerformSkill>(this);
	}
	
	public override void detach(Army target)
	{
		target.unregisHandler<battlelogic.handler.BePerformSkill>(this);
	}
	
	public void bePerform(Army releaser, Army target, Skill skill, bool baoji)
	{
		// Both amounts come from the releaser's stat 2. With 1000, x = 10 and y = 200, the
		// releaser loses 100 and the target loses 200.
		int value = releaser.getValue(2) * x / 100;
		int dValue = value * y / 100;
		target.changeHp(-dValue);
		releaser.changeHp(-value);
		
		battle.msg.HpChanged msg = new battle.msg.HpChanged();
		msg.id = releaser.Id;
		msg.hp = releaser.getHpChange();
		// Only the releaser's change is committed and reported here; the target's loss stays
		// pending on the target army.
		msg.realHpChange = releaser.commitAndGetHpChange();
		Battle.Instance.addScript(2, msg);
		
		// One-shot: unregistering from inside the handler means the effect fires on the first hit
		// only.
		detach(target);
	}
	
	public static SelfHpAttack CreateObject(List<int> args)
	{
		return new SelfHpAttack(args[0], args[1]);
	}
}

/** 吸血 */
public sealed class SuckHp : HeroEffect, battlelogic.handler.BePerformSkill
{
	private int x;
	
	public SuckHp(int x)
	{
		this.x = x;
	}
	
	public override void attach(Army releaser, Army target)
	{
		target.regisHandler<battlelogic.handler.BePerformSkill>(this);
	}
	
	public override void detach(Army target)
	{
		target.unregisHandler<battlelogic.handler.BePerformSkill>(this);
	}
	
	public void bePerform(Army releaser, Army target, Skill skill, bool baoji)
	{
		// x is in ten-thousandths of the target's stat 2, capped at the target's current HP: 8000
		// * 500 / 10000 = 400, or 250 if only 250 HP remain.
		int hp = target.getValue(2) * x / 10000;
		if(hp > target.getHp())
			hp = target.getHp();
		
		target.changeHp(-hp);
		// The releaser gains exactly what the target loses; only the releaser's side is committed
		// and scripted.
		releaser.changeHp(hp);
		
		battle.msg.HpChanged msg = new battle.msg.HpChanged();
		msg.id = releaser.Id;
		msg.hp = releaser.getHpChange();
		msg.realHpChange = releaser.commitAndGetHpChange();
		Battle.Instance.addScript(2, msg);
		
		detach(target);
	}
	
	public static SuckHp CreateObject(List<int> args)
	{
		return new SuckHp(args[0]);
	}
}

/** 用智力的比例回血 */
public sealed class SuckHpByZhili : HeroEffect, battlelogic.handler.BePerformSkill
{
	private int x;
	
	public SuckHpByZhili(int x)
	{
		this.x = x;
	}
	
	public override void attach(Army releaser, Army target)
	{
		target.regisHandler<battlelogic.handler.BePerformSkill>(this);
	}
	
	public override void detach(Army target)
	{
		target.unregisHandler<battlelogic.handler.BePerformSkill>(this);
	}
	
	public void bePerform(Army releaser, Army target, Skill skill, bool baoji)
	{
		// Scales on the releaser's stat 1 in percent instead of the target's stat 2. Stat 1 of 300
		// with x = 50 drains 150, still capped at the target's current HP.
		int hp = releaser.getValue(1) * x / 100;
		if(hp > target.getHp())
			hp = target.getHp();
		
		target.changeHp(-hp);
		releaser.changeHp(hp);
		
		battle.msg.HpChanged msg = new battle.msg.HpChanged();
		msg.id = releaser.Id;
		msg.hp = releaser.getHpChange();
		msg.realHpChange = releaser.commitAndGetHpChange();
		Battle.Instance.addScript(2, msg);
		
		detach(target);
	}
	
	public static SuckHpByZhili CreateObject(List<int> args)
	{
		return new SuckHpByZhili(args[0]);
	}
}

/** 汲取兵力 */
public sealed class SuckOnAttackWithCD : EffectWithCD, battlelogic.handler.OnPerformSkill
{
	private int x;
	private int y;
	
	/// <summary>
	/// z goes to EffectWithCD as its cooldown argument. x is a percent chance and y is in
	/// ten-thousandths of the target's stat 2.
	/// </summary>
	public SuckOnAttackWithCD(int x, int y, int z) : base(z)
	{
		this.x = x;
		this.y = y;
	}
	
	public override void attach(Army releaser, Army target)
	{
		// base.attach runs before registration, so EffectWithCD's attach work is done before
		// perform can be called.
		base.attach(releaser, target);
		target.regisHandler<battlelogic.handler.OnPerformSkill>(this);
	}
	
	public override void detach(Army target)
	{
		target.unregisHandler<battlelogic.handler.OnPerformSkill>(this);
	}
	
	public void perform(Army releaser, Army target, Skill skill, bool baoji)
	{
		if(Battle.rand100() < x)
		{
			int hp = target.getValue(2) * y / 10000;
			if(hp > target.getHp())
				hp = target.getHp();

			// The cap makes hp zero when the target has no HP left; then no HP moves and no
			// message is queued.
			if(hp > 0)
			{
				target.changeHp(-hp);
				releaser.changeHp(hp);
				
				battle.msg.HpChanged msg = new battle.msg.HpChanged();
				msg.id = releaser.Id;
				msg.hp = releaser.getHpChange();
				msg.realHpChange = releaser.commitAndGetHpChange();
				Battle.Instance.addScript(2, msg);
			}
			
			// StartCool is reached on every successful roll, even when nothing was drained.
			StartCool();
		}
	}
	
	public static SuckOnAttackWithCD CreateObject(List<int> args)
	{
		return new SuckOnAttackWithCD(args[0], args[1], args[2]);
	}
}

/** 攻击力变化百分比和血量的相关性公式 : baseValue + (1-hp/hpMax)*factor */
public sealed class UpdateAtkPercentOnHpChange : UpdatePercentOnHpChange
{
	/// <summary>
	/// Passes stat index 0 to the percent version; the formula and bookkeeping live in
	/// UpdatePercentOnHpChange.
	/// </summary>
	public UpdateAtkPercentOnHpChange(int baseValue, int factor) : 
		base(0, baseValue, factor)
	{
	}
	
	public static UpdateAtkPercentOnHpChange CreateObject(List<int> args)
	{
		return new UpdateAtkPercentOnHpChange(args[0], args[1]);
	}
}

/** 暴击变化百分比和血量的相关性公式 : baseValue + (1-hp/hpMax)*factor */
public sealed class UpdateBaojiOnHpChange : UpdateFixedOnHpChange
{
	/// <summary>
	/// Built on the fixed-value base with stat index 5, so the result goes through addFixed instead
	/// of addPercent.
	/// </summary>
	public UpdateBaojiOnHpChange(int baseValue, int factor) :
		base(5, baseValue, factor)
	{
	}
	
	public static UpdateBaojiOnHpChange CreateObject(List<int> args)
	{
		return new UpdateBaojiOnHpChange(args[0], args[1]);
	}
}

/** 兵种克制变化百分比和血量的相关性公式 : baseValue + (1-hp/hpMax)*factor */
public sealed class UpdateBingzhongPercentOnHpChange : UpdatePercentOnHpChange
{
	public UpdateBingzhongPercentOnHpChange(int baseValue, int factor) : 
		base(12, baseValue, factor)
	{
	}
	
	public static UpdateBingzhongPercentOnHpChange CreateObject(List<int> args)
	{
		return new UpdateBingzhongPercentOnHpChange(args[0], args[1]);
	}
}

/** 闪避变化百分比和血量的相关性公式 : baseValue + (1-hp/hpMax)*factor */
public sealed class UpdateDodgeOnHpChange : UpdateFixedOnHpChange
{
	public UpdateDodgeOnHpChange(int baseValue, int factor) :
		base(4, baseValue, factor)
	{
	}
	
	public static UpdateDodgeOnHpChange CreateObject(List<int> args)
	{
		return new UpdateDodgeOnHpChange(args[0], args[1]);
	}
}

/** 属性固定值变化和血量的相关性公式 : baseValue + (1-hp/hpMax)*factor */
public class UpdateFixedOnHpChange : HeroEffect, battlelogic.handler.OnHpChange
{
	private int baseValue;
	private int valueType;
	private int factor;
	/// <summary>
	/// changed holds the amount this effect currently has on the stat; each onChange applies only
	/// the difference from it.
	/// </summary>
	private int changed;
	
	public UpdateFixedOnHpChange(int valueType, int baseValue, int factor)
	{
		this.valueType = valueType;
		this.baseValue = baseValue;
		this.factor = factor;
	}
	
	public override void attach(Army releaser, Army target)
	{
		// Nothing is applied at attach; the first value appears on the army's first HP change.
		target.regisHandler<battlelogic.handler.OnHpChange>(this);
	}
	
	public override void detach(Army target)
	{
		target.unregisHandler<battlelogic.handler.OnHpChange>(this);
		target.addFixed(valueType, -changed);
		changed = 0;
	}
	
	public void onChange(Army army)
	{
		float curHp = army.getHp();
		float maxHp = army.getValue(2);
		// factor is scaled by 1/100 and the float result truncated toward zero. baseValue 10,
		// factor 5000 and HP 300 of 1000 give 10 + (int)(0.7 * 5000 / 100) = 45; at full HP only
		// baseValue applies.
		int value = baseValue + (int)((1f - curHp / maxHp) * factor / 100f); // %
		
		// The first call adds the full value from 0; detach subtracts changed, so no bonus stays
		// on the stat.
		army.addFixed(valueType, value - changed);
		changed = value;
	}
	
	public static UpdateFixedOnHpChange CreateObject(List<int> args)
	{
		return new UpdateFixedOnHpChange(args[0], args[1], args[2]);
	}
}

/** 属性百分比变化和血量的相关性公式 : baseValue + (1-hp/hpMax)*factor */
public class UpdatePercentOnHpChange : HeroEffect, battlelogic.handler.OnHpChange
{
	private int baseValue;
	private int valueType;
	private int factor;
	private int changed;
	
	public UpdatePercentOnHpChange(int valueType, int baseValue, int factor)
	{
		this.valueType = valueType;
		this.baseValue = baseValue;
		this.factor = factor;
	}
	
	public override void attach(Army releaser, Army target)
	{
		target.regisHandler<battlelogic.handler.OnHpChange>(this);
	}
	
	public override void detach(Army target)
	{
		target.unregisHandler<battlelogic.handler.OnHpChange>(this);
		// Takes off whatever this effect still has applied, so the stat keeps none of its share
		// after detach.
		target.addPercent(valueType, -changed);
		changed = 0;
	}
	
	public void onChange(Army army)
	{
		float curHp = army.getHp();
		float maxHp = army.getValue(2);
		int value = baseValue + (int)((1f - curHp / maxHp) * factor / 100f); // %
		
		// Only the delta is applied. After 45 is in place, HP rising to 500 of 1000 gives 35, so
		// -10 is added and changed becomes 35.
		army.addPercent(valueType, value - changed);
		changed = value;
	}
	
	public static UpdatePercentOnHpChange CreateObject(List<int> args)
	{
		return new UpdatePercentOnHpChange(args[0], args[1], args[2]);
	}
}

/** 智力变化百分比和血量的相关性公式 : baseValue + (1-hp/hpMax)*factor */
public sealed class UpdateZhiliPercentOnHpChange : UpdatePercentOnHpChange
{
	public UpdateZhiliPercentOnHpChange(int baseValue, int factor) : 
		base(1, baseValue, factor)
	{
	}
	
	public static UpdateZhiliPercentOnHpChange CreateObject(List<int> args)
	{
		return new UpdateZhiliPercentOnHpChange(args[0], args[1]);
	}
}

/** 超远程打击，有增益时造成额外x%伤害 */
public sealed class WuliAttackWithBuff : HeroEffect, battlelogic.handler.BePerformSkill
{
	private int x;
	
	public WuliAttackWithBuff(int x)
	{
		this.x = x;
	}

	public override void attach(Army releaser, Army target)
	{
		target.regisHandler<battlelogic.handler.BePerformSkill>(this);
	}
	
	public override void detach(Army target)
	{
		target.unregisHandler<battlelogic.handler.BePerformSkill>(this);
	}
	
	public void bePerform(Army releaser, Army target, Skill skill, bool baoji)
	{
		// The extra damage is the releaser's stat 0 times x percent, dealt only if the target has
		// a buff. It is recorded with changeHp but not committed or reported here.
		if(target.haveBuff())
		{
			int value = releaser.getValue(0) * x / 100;
			target.changeHp(-value);
		}			
		
		// Detaches whether or not the condition held, so the check covers one hit only.
		detach(target);
	}
	
	public static WuliAttackWithBuff CreateObject(List<int> args)
	{
		return new WuliAttackWithBuff(args[0]);
	}
}

/** 超远程打击，有负面状态时造成额外x%伤害 */
public sealed class WuliAttackWithDebuff : HeroEffect, battlelogic.handler.BePerformSkill
{
	private int x;
	
	public WuliAttackWithDebuff(int x)
	{
		this.x = x;
	}

	public override void attach(Army releaser, Army target)
	{
		target.regisHandler<battlelogic.handler.BePerformSkill>(this);
	}
	
	public override void detach(Army target)
	{
		target.unregisHandler<battlelogic.handler.BePerformSkill>(this);
	}
	
	public void bePerform(Army releaser, Army target, Skill skill, bool baoji)
	{
		if(target.haveDebuff())
		{
			int value = releaser.getValue(0) * x / 100;
			target.changeHp(-value);
		}			
		
		detach(target);
	}
	
	public static WuliAttackWithDebuff CreateObject(List<int> args)
	{
		return new WuliAttackWithDebuff(args[0]);
	}
}

/** 未击中全体目标时，给予未击中目标额外x%伤害 */
public sealed class WuliDamageOnDodge : HeroEffect, battlelogic.handler.OnTargetDodge
{
	private int x;
	
	public WuliDamageOnDodge(int x)
	{
		this.x = x;
	}
	
	public override void attach(Army releaser, Army target)
	{
		target.regisHandler<battlelogic.handler.OnTargetDodge>(this);
	}
	
	public override void detach(Army target)
	{
		target.unregisHandler<battlelogic.handler.OnTargetDodge>(this);
	}
	
	public void onTargetDodge(Army releaser, Army target, Skill skill)
	{
		// Stays registered and deals releaser stat 0 * x / 100 on each dodge. Unlike the drain
		// effects, it commits and reports the target's change.
		int dodgeDamage = releaser.getValue(0) * x / 100;
		target.changeHp(-dodgeDamage);
		
		battle.msg.HpChanged msg = new battle.msg.HpChanged();
		msg.id = target.Id;
		msg.hp = target.getHpChange();
		msg.realHpChange = target.commitAndGetHpChange();
		Battle.Instance.addScript(2, msg);
	}
	
	public static WuliDamageOnDodge CreateObject(List<int> args)
	{
		return new WuliDamageOnDodge(args[0]);
	}
}

/** 未击中全体目标时，给予未击中目标额外x%伤害 */
public sealed class ZhiliDamageOnDodge : HeroEffect, battlelogic.handler.OnTargetDodge
{
	private int x;
	
	public ZhiliDamageOnDodge(int x)
	{
		this.x = x;
	}
	
	public override void attach(Army releaser, Army target)
	{
		target.regisHandler<battlelogic.handler.OnTargetDodge>(this);
	}
	
	public override void detach(Army target)
	{
		target.unregisHandler<battlelogic.handler.OnTargetDodge>(this);
	}
	
	public void onTargetDodge(Army releaser, Army target, Skill skill)
	{
		// Same as the stat 0 dodge variant, but scaled on the releaser's stat 1.
		int value = releaser.getValue(1) * x / 100;
		target.changeHp(-value);
		
		battle.msg.HpChanged msg = new battle.msg.HpChanged();
		msg.id = target.Id;
		msg.hp = target.getHpChange();
		msg.realHpChange = target.commitAndGetHpChange();
		Battle.Instance.addScript(2, msg);
	}
	
	public static ZhiliDamageOnDodge CreateObject(List<int> args)
	{
		return new ZhiliDamageOnDodge(args[0]);
	}
}

/** 增加智力倍数的伤害 */
public sealed class ZhiliTimesDamage : HeroEffect, battlelogic.handler.BePerformSkill
{
	private int times;
	
	public ZhiliTimesDamage(int times)
	{
		this.times = times;
	}
	
	public override void attach(Army releaser, Army target)
	{
		target.regisHandler<battlelogic.handler.BePerformSkill>(this);
	}
	
	public override void detach(Army target)
	{
		target.unregisHandler<battlelogic.handler.BePerformSkill>(this);
	}
	
	public void bePerform(Army releaser, Army target, Skill skill, bool baoji)
	{
		double zhiliReleaser = releaser.getValue(1);
		double zhiliTarget = target.getValue(1);
		
		// Both values are floored at 1, so the division below never divides by zero and a tiny
		// target value cannot push the ratio up without bound.
		if(zhiliReleaser < 1)
			zhiliReleaser = 1;
		if(zhiliTarget < 1)
			zhiliTarget = 1;
		
		// factor = r * r / t, capped at r * Consts.EFFECT_FACTOR_A; r = 200 and t = 100 give 400
		// before the cap.
		double factor = zhiliReleaser * zhiliReleaser / zhiliTarget;
		double maxFactor = zhiliReleaser * Consts.EFFECT_FACTOR_A;
		if(factor > maxFactor)
			factor = maxFactor;
		
		// times is a percent of factor, truncated: factor 400 with times 150 gives 600 damage. The
		// damage is left pending on the target, and the effect then detaches.
		int value = (int)(factor * times / 100d);
		target.changeHp(-value);
		
		detach(target);
	}
	
	public static ZhiliTimesDamage CreateObject(List<int> args)
	{
		return new ZhiliTimesDamage(args[0]);
	}
}

}
