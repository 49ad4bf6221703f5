/*
 * Drives one battlefield unit. Instantiate builds a GameObject under its army, with a SkinnedMesh
 * and an EmptyComponent that hosts every coroutine. Tick, called each frame, advances animation,
 * formation movement, homing and the explode push. Public commands such as KeepMoving,
 * NormalAttack, Die and Explode only set state fields. tickAnimation then starts the coroutine
 * matching mAnimationType whenever that state's flag is clear, and each coroutine sets its flag
 * while it plays and clears it when done, so looping states restart on the next tick.
 */
using UnityEngine;
using System.Collections;

public class Role : IMovable
{
	#region state machine

	protected enum AnimationType
	{
		idle,
		run,
		normalAttack,
		moveAttack,
		skillAttack,
		die
	}

	protected const float MIN_MOVE_DISTANCE = 0.1f;

	#endregion

	#region properties

	/// <summary>
	/// Setting position also raises MovaleEvent.OnPositionChanged, so every move routed through
	/// this property (Instantiate, tickMove, tickHoming, tickExplode) notifies listeners; writing
	/// transform.position directly does not.
	/// </summary>
	public Vector3 position
	{
		get { return gameObject.transform.position; }
		set 
		{ 
			gameObject.transform.position = value;
			if (MovaleEvent.OnPositionChanged != null)
				MovaleEvent.OnPositionChanged(this);
		}
	}
	public GameObject target { get { return mTarget; } }

	public Quaternion rotation { get { return gameObject.transform.rotation; } set { gameObject.transform.rotation = value; } }

	public Transform transform { get { return gameObject.transform; } }
	
	#endregion
	
	protected Type mType = Type.None;

	protected Army mArmy;

	protected GameObject mTarget;
	/// <summary>
	/// Null before Instantiate and after Release; most methods check it before touching components.
	/// </summary>
	public GameObject gameObject = null;
	protected SkinnedMesh mSkinnedMesh = null;

	protected bool mPlaying = false;
	/// <summary>
	/// The requested state, read by tickAnimation on each tick. Commands write it, while the
	/// animation flags below record which state's coroutine is currently playing.
	/// </summary>
	protected AnimationType mAnimationType = AnimationType.idle;
	protected bool mMoving = false;
	/// <summary>
	/// mDying and mDead block movement and further commands. die() sets both, and only
	/// Soldier.Relive clears them again.
	/// </summary>
	protected bool mDying = false;
	protected bool mDead = false;
	/// <summary>
	/// Normalized in Die; the subclasses' dieSequence moves or throws the body along this
	/// direction.
	/// </summary>
	protected Vector3 mDieDir = Vector3.right;

	/// <summary>
	/// Set by NormalAttack and cleared only by StopAttack, regardless of which animation is
	/// playing.
	/// </summary>
	protected bool mNormalAttacking = false;
	#region animate flag

	/// <summary>
	/// Each flag is true while the coroutine for its state is playing; allAnimationFinished clears
	/// all of them so a newly started state takes over.
	/// </summary>
	protected bool mIdle = false;
	protected bool mRun = false;
	protected bool mNormalAttack = false;
	protected bool mMoveAttack = false;
	protected bool mSkillAttack = false;
	protected bool mDie = false;

	#endregion

	/// <summary>
	/// Host for every coroutine this unit starts. die() destroys it, which is why Soldier.Relive
	/// adds a new one.
	/// </summary>
	protected EmptyComponent mEmptyComponent;

	/// <summary>
	/// While true, Tick skips animation and movement, and the fade and fly loops stop advancing
	/// their timers.
	/// </summary>
	protected bool mPause = false;
	#region 吃印记行军

	/// <summary>
	/// Formation drift: mCurOffset is the offset from the target at the last updateTarget,
	/// mCurTargetOffset is the offset being drifted toward, and mMoveSpeedOffset is the drift speed
	/// per second.
	/// </summary>
	protected Vector3 mCurTargetOffset;
	protected float mMoveSpeedOffset = 0.0f;
	protected float mLastMoveUpdateTargetTime = 0.0f;
	protected Vector3 mCurOffset;
	protected float mAnimationSpeed = 1.0f;
	/// <summary>
	/// Heading given to KeepMoving; tickMove turns toward it and tickHoming snaps to it on arrival.
	/// </summary>
	protected Quaternion mFaceRotation;

	#endregion

	#region 突进行军

	protected Quaternion mLastRotation;
	/// <summary>
	/// While true, Tick runs tickHoming instead of tickMove, tickExplode returns early and
	/// NormalAttack is ignored.
	/// </summary>
	protected bool mHoming = false;

	#endregion

	#region 爆炸

	protected Vector3 mExplodeTargetPos = Vector3.zero;
	protected bool mExploding = false;
	protected float mExplodeSpeed = 0.0f;
	/// <summary>
	/// Deceleration applied to the push each second. Starting from 40 units/s, the speed is 22
	/// after 2 s.
	/// </summary>
	protected const float EXPLODE_ACC = -9.0f;

	#endregion
	
	public enum Type
	{
		None,
		Daodun,
		Gong,
		Qingqi,
		Qiang,
		Wenjiang,
		Wujiang
	}

	#region interface IMovable

	/// <summary>
	/// Must run before any other call. Creates the GameObject named after target, parents it to the
	/// army and copies the target's pose, which fires the position event. It then adds the
	/// coroutine host and SkinnedMesh and registers a shadow. Finally it enlarges the object by
	/// 1.12 and records the resulting x scale as mBaseScale for SetScale.
	/// </summary>
	public void Instantiate(Army army, GameObject target, string resource)
	{
		mArmy = army;
		mTarget = target;

		// 载入模型
		gameObject = new GameObject(target.name);
		gameObject.transform.parent = mArmy.gameObject.transform;
		this.position = target.transform.position;
        this.rotation = target.transform.rotation;
		mEmptyComponent = gameObject.AddComponent<EmptyComponent>();
		mSkinnedMesh = gameObject.AddComponent<SkinnedMesh>();
		mSkinnedMesh.Init(resource, mArmy.side, localScale());
        ShadowRenderer.Instance.AddShadow(this);
		gameObject.transform.localScale = gameObject.transform.localScale * 1.12f;
		mBaseScale = Mathf.Abs(gameObject.transform.localScale.x);
	}
	
	/// <summary>
	/// Stops coroutines before destroying so none keep running on the destroyed object. gameObject
	/// becomes null, which makes Tick and Pause return early.
	/// </summary>
	public void Release()
	{
		if (mEmptyComponent)
		{
			mEmptyComponent.StopAllCoroutines();
		}
        GameObject.Destroy(gameObject);
		gameObject = null;
	}
	
	public void Pause(bool pause)
	{
		// Inactive units, such as those deactivated by die(), keep their pause state unchanged.
		if (gameObject == null || !gameObject.activeSelf)
		{
			return;
		}
		
		mPause = pause;
		mSkinnedMesh.Pause(mPause);
	}

	#endregion

	#region 缩放

	/// <summary>
	/// Scale handed to SkinnedMesh.Init and used as the base in SetScale; subclasses may override
	/// it.
	/// </summary>
	virtual protected Vector3 localScale()
	{
		return Vector3.one;
	}

	#endregion

	#region 动作

	virtual protected IEnumerator idle()
	{
		yield break;
	}

	/// <summary>
	/// Ends immediately but leaves mRun set, so tickAnimation does not restart the run clip on
	/// every tick. Only allAnimationFinished, called when another state starts, clears the flag.
	/// The clip speed is taken from mAnimationSpeed at the moment the state starts.
	/// </summary>
	virtual protected IEnumerator run()
	{
		allAnimationFinished();
		mRun = true;
		mSkinnedMesh.SetSpeed(mAnimationSpeed);
		mSkinnedMesh.Play("run");
		yield break;
	}

	virtual protected IEnumerator normalAttack()
	{
		yield break;
	}

	virtual protected IEnumerator moveAttack()
	{
		yield break;
	}

	virtual protected IEnumerator skillAttack()
	{
		yield break;
	}

	/// <summary>
	/// Marks the unit dead before the sequence runs, so tickAnimation and the move ticks stop.
	/// After the subclass dieSequence finishes, it stops the mesh and all coroutines on the host,
	/// destroys the host and deactivates the object. The null check after the sequence covers the
	/// object being released in the meantime.
	/// </summary>
	protected IEnumerator die()
	{
		if (gameObject == null)
		{
			yield break;
		}
		
		this.mDead = true;
		this.mDie = true;
        this.mDying = true;
		
		yield return mEmptyComponent.StartCoroutine(dieSequence());

        mDie = false;

        if (gameObject == null)
        {
            yield break;
        }
		
		gameObject.GetComponent<SkinnedMesh>().Stop();

        if (mEmptyComponent)
        {
            mEmptyComponent.StopAllCoroutines();
        }
        GameObject.Destroy(mEmptyComponent);
		mEmptyComponent = null;

		gameObject.SetActive(false);
	}

	#endregion
	
	#region animation tick

	/// <summary>
	/// Per-frame driver; while paused, only tickExplode runs. Homing replaces formation movement,
	/// and tickHoming is called on every unpaused tick but returns at once unless the unit is
	/// homing.
	/// </summary>
	public void Tick(float deltaTime)
	{
		if (gameObject == null || mSkinnedMesh == null)
		{
			return;
		}
		
		if (!mPause)
		{
			tickAnimation();
			if (!mHoming)
			{
				tickMove(deltaTime);
			}
			
			tickHoming(deltaTime);
		}

		tickExplode(deltaTime);
	}

    /// <summary>
    /// Unlike StopMove, also zeroes mLastMoveUpdateTargetTime, so the next KeepMoving recomputes
    /// the drift target immediately.
    /// </summary>
    public void Stop()
    {
        mMoving = false;
        mAnimationType = AnimationType.idle;
        mAnimationSpeed = 1.0f;
        mLastMoveUpdateTargetTime = 0.0f;
    }
	
	/// <summary>
	/// Starts at most one coroutine per call: only for the requested state, and only if that
	/// state's flag is clear. Dead units and units without a host are skipped.
	/// </summary>
	protected void tickAnimation()
	{
		if (mDead || mEmptyComponent == null)
		{
			return;
		}
		
		switch (mAnimationType)
		{
			case AnimationType.idle:
			{
				if (!mIdle)
				{
					mEmptyComponent.StartCoroutine(idle());
				}
			}
			break;
			
			case AnimationType.run:
			{
				if (!mRun)
				{
					mEmptyComponent.StartCoroutine(run());
				}
			}
			break;
			
			case AnimationType.die:
			{
				if (!mDie)
				{
					mEmptyComponent.StartCoroutine(die());
				}
			}
			break;
			
			case AnimationType.normalAttack:
			{
				if (!mNormalAttack)
				{
					mEmptyComponent.StartCoroutine(normalAttack());
				}
			}
			break;
			
			case AnimationType.moveAttack:
			{
				if (!mMoveAttack)
				{
					mEmptyComponent.StartCoroutine(moveAttack());
				}
			}
			break;
			
			case AnimationType.skillAttack:
			{
				if (!mSkillAttack)
				{
					mEmptyComponent.StartCoroutine(skillAttack());
				}
			}
			break;
		}
	}

	/// <summary>
	/// Places the unit at the target plus an offset that drifts from mCurOffset toward
	/// mCurTargetOffset at mMoveSpeedOffset per second, measured from the last updateTarget.
	/// Example: an offset of (2,0,0) drifting toward zero gives speed 1, so after 1 s the unit sits
	/// at target+(1,0,0) and after 2 s at the target itself.
	/// </summary>
	protected void tickMove(float deltaTime)
	{
		if (mDying || mDead || !mMoving)
		{
			return;
		}
		
		Vector3 offsetDir = mCurTargetOffset - mCurOffset;
		float offsetDis = mMoveSpeedOffset * (Time.time - mLastMoveUpdateTargetTime);
		Vector3 dir = offsetDir.normalized;
		this.position = mTarget.transform.position + mCurOffset + offsetDis * dir;
		
		// The combined velocity is the army velocity along its facing plus the drift velocity. Its
		// length relative to army speed sets the run clip speed: army speed 4 plus a drift of 1 in
		// the same direction gives 5/4 = 1.25.
		Vector3 s = mArmy.speed * (mArmy.rotation * Vector3.forward);
		Vector3 os = dir * mMoveSpeedOffset;
		Vector3 s1 = s + os;

		// When the current heading is more than 90 degrees off, the unit first flips to face
		// backward so the remaining turn is shorter.
		float f1 = Quaternion.Angle(this.rotation, mFaceRotation);
		if (f1 > 90.0f)
		{
			this.rotation = Quaternion.LookRotation(this.rotation * Vector3.back);
		}
		f1 = Quaternion.Angle(this.rotation, mFaceRotation);
		// The fraction deltaTime*180/angle turns the unit about 180 degrees per second. At 45
		// degrees off and a deltaTime of 0.02, the fraction is 0.08, a 3.6 degree step.
		this.rotation = Quaternion.Lerp(this.rotation, mFaceRotation, deltaTime * 180.0f / f1);

		mLastRotation = this.rotation;
		mAnimationType = AnimationType.run;
		
		mAnimationSpeed = s1.magnitude / mArmy.speed;
		
		// Drift targets are refreshed every 2 seconds, which matches the 2-second travel time that
		// updateTarget sets.
		if (Time.time - mLastMoveUpdateTargetTime > 2.0f)
		{
			updateTarget();
		}
	}

	/// <summary>
	/// Walks straight to the target at army speed, facing the walk direction. Once a step would
	/// overshoot, it snaps to the target and to mFaceRotation and clears mHoming, handing control
	/// back to tickMove.
	/// </summary>
	protected void tickHoming(float deltaTime)
	{
		if (mDying || mDead || !mHoming)
		{
			return;
		}

		mAnimationType = AnimationType.run;
		mAnimationSpeed = 1.0f;

		Vector3 d = mTarget.transform.position - this.position;
		Vector3 dir = d.normalized;
		float dis = d.magnitude;
		float moveDis = mArmy.speed * deltaTime;
		if (moveDis > dis)
		{
			this.rotation = mFaceRotation;
			this.position = mTarget.transform.position;
			mHoming = false;
		}
		else
		{
			this.rotation = Quaternion.LookRotation(dir);
			this.position = this.position + moveDis * dir;
		}
	}
	
	/// <summary>
	/// Ignored once the unit is dying or dead. The drift target is computed only on the first call,
	/// or the first after Stop; later calls just update the heading and leave refreshing to
	/// tickMove.
	/// </summary>
	public void KeepMoving(Quaternion rot)
	{
		if (mDying || mDead)
		{
			return;
		}
		
		mAnimationType = AnimationType.run;
		mMoving = true;
		mFaceRotation = rot;
		if (mLastMoveUpdateTargetTime == 0.0f)
		{
			updateTarget();
		}
	}
	
	/// <summary>
	/// Entered from tickExplode when the push reaches its target point.
	/// </summary>
	protected void homing()
	{
		if (mDying || mDead)
		{
			return;
		}
		
		mHoming = true;
		mAnimationType = AnimationType.run;
		mAnimationSpeed = 1.0f;
	}
	
	/// <summary>
	/// Starts a push toward explodeTargetPos at 40 units/s that slows by EXPLODE_ACC each second.
	/// tickExplode is called even while the unit is paused.
	/// </summary>
	public void Explode(Vector3 explodeTargetPos)
	{
		mExplodeTargetPos = explodeTargetPos;
		mExploding = true;
		mExplodeSpeed = 40.0f;
	}

	protected void tickExplode(float deltaTime)
	{
		if (!mExploding || mHoming)
		{
			return;
		}
		
		Vector3 dis = mExplodeTargetPos - this.position;
		float f = dis.magnitude;
		float moveDis = mExplodeSpeed * deltaTime;
		// A step that reaches the target snaps the unit onto it and starts homing back to the
		// formation target.
		if (moveDis >= f)
		{
			mExploding = false;
			this.position = mExplodeTargetPos;
			homing();
		}
		else
		{
			Vector3 dir = dis.normalized;
			this.position += dir * moveDis;
			mExplodeSpeed += deltaTime * EXPLODE_ACC;
		}
	}
	
	/// <summary>
	/// Records the current offset from the target and sets the drift speed so that the offset
	/// closes on mCurTargetOffset in 2 seconds: a distance f gives speed f/2. The target offset is
	/// kept within -1..1 on each axis. Does nothing unless the unit is moving.
	/// </summary>
	protected void updateTarget()
	{
		if (!mMoving)
		{
			return;
		}
		
		mCurOffset = this.position - mTarget.transform.position;
		mCurTargetOffset = Vector3.zero;
		mCurTargetOffset *= 2.0f;
		Utils.Clamp(ref mCurTargetOffset.x, -1.0f, 1.0f);
		Utils.Clamp(ref mCurTargetOffset.y, -1.0f, 1.0f);
		Utils.Clamp(ref mCurTargetOffset.z, -1.0f, 1.0f);
		
		mMoving = true;
		float f = (mCurTargetOffset - mCurOffset).magnitude;
		float v = f / 2.0f;
		mMoveSpeedOffset = v;
		
		mAnimationSpeed = 1.0f;
		Utils.Clamp(ref mAnimationSpeed, 0.7f, 1.3f);
		
		// Restarts both the 2-second refresh window and the drift clock used by tickMove.
		mLastMoveUpdateTargetTime = Time.time;
	}
	
	/// <summary>
	/// Called at the start of every state coroutine, so the previously playing state's flag no
	/// longer blocks that state from being restarted later.
	/// </summary>
	protected void allAnimationFinished()
	{
		mIdle = false;
		mRun = false;
        mNormalAttack = false;
		mMoveAttack = false;
		mSkillAttack = false;
		mDie = false;
	}
	
	/// <summary>
	/// Leaves mLastMoveUpdateTargetTime set, so a later KeepMoving reuses the existing drift
	/// instead of recomputing it.
	/// </summary>
	public void StopMove()
	{
		mAnimationType = AnimationType.idle;
		mAnimationSpeed = 1.0f;
		mMoving = false;
	}

	#endregion

	#region 死亡、淡出

	/// <summary>
	/// Switches to a transparent shader at full opacity so that setAlpha can fade the body.
	/// </summary>
	protected void changeToTransparentDiffuseShader()
	{
		if (gameObject == null)
		{
			return;
		}
		
		gameObject.renderer.material.shader = Shader.Find("Custom/Unlit/Transparent");
		gameObject.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	}
	
	protected void setAlpha(float fAlpha)
	{
		if (gameObject == null)
		{
			return;
		}
		gameObject.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, fAlpha);
	}
	
	/// <summary>
	/// Waits duration seconds, then lowers alpha from 1 at 0.7 per unpaused second, so the fade
	/// takes about 1.43 s after the wait. Alpha is set to exactly 0 at the end.
	/// </summary>
	protected IEnumerator disappear(float duration)
	{
		if (gameObject == null)
		{
			yield break;
		}
		
		yield return new WaitForSeconds(duration);
		
		changeToTransparentDiffuseShader();
	
		float fAlpha = 1.0f;
		while (fAlpha > 0.0f)
		{
			setAlpha(fAlpha);
			if (!mPause)
			{
				fAlpha -= Time.deltaTime * 0.7f;
			}
			
			yield return true;
		}
		
		setAlpha(0.0f);
	}

	/// <summary>
	/// Turns the unit to face -dir and requests the die state; the dying itself starts in
	/// tickAnimation on the next Tick. The shadow is removed immediately.
	/// </summary>
	public void Die(Vector3 dir)
	{
		dir.Normalize();
		mDieDir = dir;
		this.rotation = Utils.LookRotation(-dir, this.rotation);
		mAnimationType = AnimationType.die;
		mAnimationSpeed = 1.0f;
        ShadowRenderer.Instance.RemoveShadow(this);
	}

	/// <summary>
	/// Overridden per unit type to play the death and the fade; die() waits for it before
	/// deactivating the object.
	/// </summary>
	virtual protected IEnumerator dieSequence()
	{
		yield break;
	}

	virtual protected string getDieAnimationName()
	{
		return "die";
	}

	#endregion

	#region 攻击

	/// <summary>
	/// Ignored while homing. Otherwise it stops formation movement and marks the unit as attacking
	/// until StopAttack is called.
	/// </summary>
	public void NormalAttack()
	{
		if (mHoming)
		{
			return;
		}

		mMoving = false;
        mNormalAttacking = true;
		mAnimationType = AnimationType.normalAttack;
		mAnimationSpeed = 1.0f;
	}

    public bool IsNormalAttacking()
    {
        return mNormalAttacking;
    }
	
	/// <summary>
	/// Unlike NormalAttack, this is not blocked by homing and leaves the movement flags alone.
	/// </summary>
	public void PerformSkill()
	{
        mAnimationType = AnimationType.skillAttack;
		mAnimationSpeed = 1.0f;
	}
	
	public void StopAttack()
	{
		mNormalAttacking = false;
	}

	#endregion

	public bool IsMoving()
	{
		return mMoving;
	}

    /// <summary>
    /// Absolute x scale captured at the end of Instantiate.
    /// </summary>
    protected float mBaseScale = 1.0f;

    /// <summary>
    /// Sets the root scale to localScale()*mBaseScale*scale. Each direct child's scale is
    /// multiplied by the old root scale over the new one, per axis, so the children keep their
    /// world size. Example: a root going from 1.12 to 2.24 halves each child's local scale.
    /// </summary>
    public void SetScale(float scale)
    {
        Vector3 s0 = gameObject.transform.localScale;
        Vector3 invS0 = new Vector3(1.0f / s0.x, 1.0f / s0.y, 1.0f / s0.z);
        gameObject.transform.localScale = localScale() * mBaseScale * scale;
        Vector3 s1 = gameObject.transform.localScale;
        Vector3 invS1 = new Vector3(1.0f / s1.x, 1.0f / s1.y, 1.0f / s1.z);

        foreach (Transform t in gameObject.transform)
        {
            t.localScale = new Vector3(t.localScale.x / invS0.x * invS1.x, t.localScale.y / invS0.y * invS1.y, t.localScale.z / invS0.z * invS1.z);
        }
    }

    /// <summary>
    /// Units that are not highlighted become 20% opaque on the transparent shader; highlighted ones
    /// go back to opaque on the unlit lightmap shader. The shader is replaced and the normals
    /// recalculated only when the shader actually changes.
    /// </summary>
    public void Highlight(bool highlight)
    {
        if (gameObject == null)
        {
            return;
        }
        if (!highlight)
        {
            gameObject.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 0.2f);
            if (gameObject.renderer.material.shader.name != "Custom/Unlit/Transparent")
            {
                gameObject.renderer.material.shader = Shader.Find("Custom/Unlit/Transparent");
                MeshFilter meshf = gameObject.GetComponent<MeshFilter>();
                meshf.mesh.RecalculateNormals();
            }
        }
        else
        {
            gameObject.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            if (gameObject.renderer.material.shader.name != "Mobile/Unlit (Supports Lightmap)")
            {
                gameObject.renderer.material.shader = Shader.Find("Mobile/Unlit (Supports Lightmap)");
                MeshFilter meshf = gameObject.GetComponent<MeshFilter>();
                meshf.mesh.RecalculateNormals();
            }
        }
    }
}
