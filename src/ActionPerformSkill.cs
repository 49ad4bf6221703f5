/*
 * Drives one skill use or normal attack from a PerformSkill message through three phases. Play
 * starts optional pre-effects as child effect actions. After the last pre-effect finishes, or at
 * once if there are none, effectFinish spawns self and target effects and starts the attacker's
 * animation. A normal attack then applies its results immediately. An active skill waits
 * mResultDelay seconds before applying them, and finishes only once that delay plus 0.2 seconds
 * has passed and BattleEvent.OnPerformSkillEnd has fired. Effects go to the vice action manager
 * for active skills and to the main one for normal attacks.
 */
using battle.msg;
using cfg;

public class ActionPerformSkill : ActionSerial
{
	private const float DELAY = 1.1f;
	PerformSkill mPerformSkill;
	ActiveSkillCfg mActiveSkillCfg;
	bool mPerformingSkill;
	bool mPlayedSkillStartSound;
	float mCurTime;
	bool mDelayPerformResult;
	bool mPerformEnded;
	bool mDelayEnded;
	bool mResultEnded;
	float mResultDelay;
	
	public ActionPerformSkill()
	{
	}
	
	/// <summary>
	/// Must run before Play; it loads the skill config and resets the phase flags for this message.
	/// </summary>
	public void Init(PerformSkill performSkill)
	{
		mPerformSkill = performSkill;
		mActiveSkillCfg = ActiveSkillCfg.Get(mPerformSkill.skillId);
		m_bPlaying = false;
		m_bFinished = false;
		m_bFinishFillData = false;
		mDelayPerformResult = false;
		mPerformEnded = false;
		mDelayEnded = false;
		mResultEnded = false;

        // resultDelay is in milliseconds, so 1500 gives 1.5 seconds.
        mResultDelay = mActiveSkillCfg.resultDelay / 1000.0f;
		
		Army army = ArmyMgr.Instance.Get(mPerformSkill.id);
		// A skill id equal to the army's normal attack means a normal attack; any other id counts
		// as an active skill.
		mPerformingSkill = army.normalAttackId == mPerformSkill.skillId ? false : true;
	}
	
	public override void Play()
    {
		m_bPlaying = true;
		
		bool bAddChildAction = false;
		
		Army army = ArmyMgr.Instance.Get(mPerformSkill.id);
		
		// performing active skill
		if (army.normalAttackId != mPerformSkill.skillId)
        {
			if (BattleEvent.OnPerformSkill != null)
            {
				BattleEvent.OnPerformSkill(mPerformSkill.id, mPerformSkill.skillId);
			}

			// show skill icon
			ActionPerformSkillUI actionPerformSkillUI = BattleMgr.Instance.ViceActionManager.CreateAction(Action.Type.PerformSkillUI, ID) as ActionPerformSkillUI;
			actionPerformSkillUI.Init(army.id, mPerformSkill.skillId);
		}

		// perform active skill or normal attack
		
		// skill start
		if (mActiveSkillCfg.preEffect1.Length > 0)
        {
			// Pre-effects are created as children of this action by ID, and their durations are
			// converted from milliseconds.
			ActionEffect action = (mPerformingSkill ? BattleMgr.Instance.ViceActionManager : BattleMgr.Instance.MainActionManager).CreateAction(Action.Type.Effect, ID) as ActionEffect;
			action.Init(army.general.gameObject, mActiveSkillCfg.preEffect1, false, 2.0f, mActiveSkillCfg.preEffect1Duration / 1000.0f);
			action.onStart = OnPreEffect1Start;
			// onFinish is hooked only on the last pre-effect, so effectFinish runs once: after
			// preEffect2 when both exist, and after preEffect1 when it is alone.
			if (mActiveSkillCfg.preEffect2.Length == 0)
            {
				action.onFinish = OnPreEffect1Finish;
			}
			bAddChildAction = true;
		}
		
		// skill attack
		if (mActiveSkillCfg.preEffect2.Length > 0)
        {
			ActionEffect action = (mPerformingSkill ? BattleMgr.Instance.ViceActionManager : BattleMgr.Instance.MainActionManager).CreateAction(Action.Type.Effect, ID) as ActionEffect;
			action.Init(army.general.gameObject, mActiveSkillCfg.preEffect2, false, 2.0f, mActiveSkillCfg.preEffect2Duration / 1000.0f);
			action.onStart = OnPreEffect2Start;
			action.onFinish = OnPreEffect2Finish;
			bAddChildAction = true;
		}
		
		// With no pre-effects, the attack phase starts straight away inside Play.
		if (!bAddChildAction)
        {
			effectFinish();
		}
			
		m_bFinishFillData = true;
	}

	void OnPreEffect1Start()
	{
		Singleton<AudioMgr>.Instance.PlayBattleSound(AudioMgr.BattleSound.SkillStart);
		mPlayedSkillStartSound = true;
	}

	void OnPreEffect2Start()
	{
		// Plays the start sound only if preEffect1 has not already played it.
		if (mPlayedSkillStartSound)
        {
			return;
		}
		
		Singleton<AudioMgr>.Instance.PlayBattleSound(AudioMgr.BattleSound.SkillStart);
	}

	// begin to launch normal attack or skill
	void effectFinish()
	{
		// Starts the attack phase. Self and target effects are placed under the manager's shared
		// parallel group rather than under this action.
		if (BattleEvent.OnSkillPreEffectFinishied != null)
		{
			BattleEvent.OnSkillPreEffectFinishied();
		}
		
		// add self effect
		if (mActiveSkillCfg.selfEffect.Length > 0)
        {
			Army army = ArmyMgr.Instance.Get(mPerformSkill.id);
			var action = mPerformingSkill ? BattleMgr.Instance.ViceActionManager 
				.CreateAction(Action.Type.Effect, BattleMgr.Instance.ViceParallelId) as ActionEffect :
				BattleMgr.Instance.MainActionManager
					.CreateAction(Action.Type.Effect, BattleMgr.Instance.MainParallelId) as ActionEffect;
			action.Init(army.general.gameObject, mActiveSkillCfg.selfEffect, false, 2.0f, 0.0f);
		}
		
		if (mActiveSkillCfg.targetEffect1.Length > 0 || mActiveSkillCfg.targetEffect2.Length > 0)
        {
			foreach (PerformResult target in mPerformSkill.targets)
            {
				Army army = ArmyMgr.Instance.Get(target.id);
                if (army.retreat == true)
                {
					continue;
				}
				
				// Each non-retreated target gets its own serial group, so targetEffect1 plays
				// before targetEffect2 on that target.
				var actionSerial = mPerformingSkill ? 
					BattleMgr.Instance.ViceActionManager .CreateSerialAction(BattleMgr.Instance.ViceParallelId)
					: BattleMgr.Instance.MainActionManager.CreateSerialAction(BattleMgr.Instance.MainParallelId);
				
				if (mActiveSkillCfg.targetEffect1.Length > 0)
                {
					ActionEffect action = (mPerformingSkill ? BattleMgr.Instance.ViceActionManager : BattleMgr.Instance.MainActionManager).CreateAction(Action.Type.Effect, actionSerial.ID) as ActionEffect;
					action.Init(army.general.gameObject, mActiveSkillCfg.targetEffect1, false, 2.0f, 0.0f);
				}
				
				if (mActiveSkillCfg.targetEffect2.Length > 0)
                {
					ActionEffect action = (mPerformingSkill ? BattleMgr.Instance.ViceActionManager : BattleMgr.Instance.MainActionManager).CreateAction(Action.Type.Effect, actionSerial.ID) as ActionEffect;
					action.Init(army.general.gameObject, mActiveSkillCfg.targetEffect2, false, 2.0f, 0.0f);
				}

				// Marks the sequence as fully filled so it may finish once both effects are done.
				actionSerial.IsFinishFillData = true;
			}
		}
		
		// A normal attack with targets strikes the first target; otherwise, for an active skill or
		// a target-less attack, PerformSkill runs. A retreated attacker does neither.
		Army attacker = ArmyMgr.Instance.Get(mPerformSkill.id);
		
		// attack
		if (!mPerformingSkill && mPerformSkill.targets.Count > 0)
        {
			// no retreat
			if (!attacker.retreat)
            {
				attacker.NormalAttack(ArmyMgr.Instance.Get(mPerformSkill.targets[0].id));
			}
		}
		else if (!attacker.retreat)
        {
			// no retreat
			attacker.PerformSkill();
		}
		
		// Active skills record the start time for Update and subscribe to the end event; normal
		// attacks resolve and finish here.
		if (mPerformingSkill)
        {
			mCurTime = UnityEngine.Time.time;
			mDelayPerformResult = true;
			BattleEvent.OnPerformSkillEnd += OnPerformSkillEnd;
		}
		else
        {
			performSkillResult();
			m_bFinished = true;
			m_bPlaying = false;
		}
		
	}

	void OnPreEffect1Finish()
	{
		effectFinish();
	}
	
	void OnPreEffect2Finish()
	{
		effectFinish();
	}
	
	public override void Update()
	{
        base.Update();

		// Only the delayed-result phase of an active skill needs timing; everything else is left
		// to base.Update.
		if (!m_bPlaying || m_bFinished
            || !mPerformingSkill || !mDelayPerformResult || mDelayEnded)
        {
			return;
		}
		
		// Example: a resultDelay of 500 ms applies results on the first frame after 0.5 s, and the
		// delay phase ends after 0.7 s; mResultEnded keeps the results from being applied twice.
		if ((UnityEngine.Time.time - mCurTime > mResultDelay) && !mResultEnded)
        {
			mResultEnded = true;
			performSkillResult();
		}
		
		if (UnityEngine.Time.time - mCurTime > mResultDelay + 0.2f) {
			mDelayEnded = true;
			if (mDelayEnded && mPerformEnded)
            {
				m_bPlaying = false;
				m_bFinished = true;
			}
		}
	}
	
	/// <summary>
	/// Applies each non-retreated target's result in order: an optional hit effect, the result
	/// event, then hp raised by realHpChange while events also receive hpChange. Last comes
	/// OnAttacked with the attacker-to-target vector when hpChange is negative.
	/// </summary>
	void performSkillResult()
	{
		Army attacker = ArmyMgr.Instance.Get(mPerformSkill.id);

		foreach (PerformResult sperformResult in mPerformSkill.targets)
        {
			Army targetArmy = ArmyMgr.Instance.Get(sperformResult.id);
			
			if (targetArmy.retreat)
            {
				continue;
			}
			
			if (mActiveSkillCfg.explode || mActiveSkillCfg.vibrate)
            {
				ActionHittenEffect action = (mPerformingSkill ?
                                             BattleMgr.Instance.ViceActionManager :
                                             BattleMgr.Instance.MainActionManager)
                        .CreateAction(Action.Type.HittenEffect,
                                      mPerformingSkill ?
                                      BattleMgr.Instance.ViceParallelId :
                                      BattleMgr.Instance.MainParallelId)
                        as ActionHittenEffect;

				action.Init(sperformResult.id, mActiveSkillCfg.explode, mActiveSkillCfg.vibrate);
			}
			
			if (BattleEvent.OnPerformSkillResult != null)
            {
				BattleEvent.OnPerformSkillResult(sperformResult.id, sperformResult.result, sperformResult.hpChange, mPerformingSkill);
			}
			
			targetArmy.hp = targetArmy.hp + sperformResult.realHpChange;

			if (BattleEvent.OnArmyHpChanged != null)
            {
                BattleEvent.OnArmyHpChanged(sperformResult.id, sperformResult.hpChange, sperformResult.realHpChange);
			}
			
			if (sperformResult.hpChange < 0 && !targetArmy.retreat)
            {
				targetArmy.OnAttacked(targetArmy.position - attacker.position);
			}
		}
		
		// Active skills also play the target sound when its id is positive, and raise
		// OnSkillAnimEnd.
		if (mPerformingSkill)
        {
			// play skill finish sound
			if (mActiveSkillCfg.targetSound > 0)
            {
				Singleton<AudioMgr>.Instance.PlayAudio(mActiveSkillCfg.targetSound);
			}
			
			if (BattleEvent.OnSkillAnimEnd != null)
            {
				BattleEvent.OnSkillAnimEnd(mPerformSkill.id);
			}
		}
	}
	
	/// <summary>
	/// Unsubscribes itself so it fires once per Play; it finishes now if the timer phase has
	/// already ended, and otherwise Update finishes it later.
	/// </summary>
	void OnPerformSkillEnd()
	{
		BattleEvent.OnPerformSkillEnd -= OnPerformSkillEnd;

		mPerformEnded = true;
		if (mDelayEnded && mPerformEnded)
        {
			m_bPlaying = false;
			m_bFinished = true;
		}
	}
}
