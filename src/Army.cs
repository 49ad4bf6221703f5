/*
 * Represents one battle unit: a general plus a grid of soldiers, all parented to one target
 * GameObject that carries a NavMeshAgent and a ring of NavMeshObstacles. Orders such as MoveTo,
 * Stop, NormalAttack and Retreat set state here and start coroutines on an EmptyComponent, and
 * those coroutines switch the target between an agent that moves and carved obstacles that stand
 * still. The mProcessingMove and mProcessingStop flags keep at most one move or stop coroutine
 * doing its work at a time. Each frame Tick advances scale tweening, steering and stuck checks,
 * and attack facing, while TickRole forwards the frame to every role. Lost or regained hit points
 * kill or revive soldiers in proportion to hp over hpMax.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using battle.msg;
using cfg;

public class Army
{
    public enum Side
    {
        Blue,
        Red,
    }
	
	/// <summary>
	/// Set once in Instantiate; it picks the facing reference in the rotation setter, the death
	/// direction in Retreat, and whether a BoxCollider is added.
	/// </summary>
	public Side side { get; protected set; }
	public GameObject gameObject;
	/// <summary>
	/// The object that actually moves: it holds the NavMeshAgent, obstacles, EmptyComponent and all
	/// role objects, and position, collider and the selection markers all refer to it.
	/// </summary>
	protected GameObject target = null;
	public Army TargetArmy { get; set; }
	
	/// <summary>
	/// Writing the speed also updates the agent once it exists; a speed of 0 makes MoveTo ignore
	/// every order.
	/// </summary>
	public float speed
	{
		get { return mSpeed; }
		set 
		{
			mSpeed = value;
			if (mNavMeshAgent)
			{
				mNavMeshAgent.speed = mSpeed;
			}
		}
	}
	protected ArmyUtils.ARMY_DATA mArmyData;
	protected int mHpMax;
    protected int mHp;					// 当前血量
    protected int mId;
    protected float mSpeed;				// speed of units per second
	public int normalAttackId { get; protected set; }
    public float SinceLastOrderTime { get; set; }
	
    public float viewRange { get; protected set; }
	
    /// <summary>
    /// Holds the general and every soldier created in Instantiate; ticking, pausing, scaling and
    /// stopping go through this list.
    /// </summary>
    protected List<Role> mListRole;
	/// <summary>
	/// Only soldiers that are alive right now; hpChanged moves entries between this list and
	/// mListDeadSoldier.
	/// </summary>
	protected List<Role> mListSoldier;
	/// <summary>
	/// Created the first time a soldier dies, and revived soldiers are taken from its front.
	/// </summary>
	protected List<Role> mListDeadSoldier;
	protected Role mGeneral;
	
    /// <summary>
    /// Compared against squared distances, so it is a radius of 1 unit.
    /// </summary>
    protected const float MIN_SQR_DISTANCE = 1;				// 距离小于这个值认为已经到达目的地了
	protected const float ATTACK_OVERLAP = 1.0f;
	protected const float STUCK_STOP_DURATION = 1.0f;
	protected const float STUCK_STOP_OFFSET_SCALE = 0.2f;
	protected const float COLLISION_RADIUS_SCALE = 0.9f;
	/// <summary>
	/// Seconds between re-targeting checks while moving to attack an army that may itself be
	/// moving.
	/// </summary>
	protected const float GET_NEAREST_TARGET_INTERVAL = 1.0f;
	/// <summary>
	/// Shared marker objects, loaded once by LoadResource and re-parented to whichever army they
	/// mark.
	/// </summary>
	protected static GameObject s_mSelect;
	protected static GameObject s_mTarget;
	protected static GameObject s_mBackup;
	protected static GameObject s_mRetreatRed;
	protected static GameObject s_mRetreatBlue;
	
	protected static TweenScale s_mTweenScaleTarget;
	
    public Army AttackingArmy { get; protected set; }
	protected float mAttackRange;
	
	protected bool mMoving;
	protected Vector3 mTargetPosition;

	protected bool mAuto;

	protected Quaternion mRotation;

	protected int mSoldierMaxCount;
	
	protected Role.Type mSoldierType;
	protected int mAttackType;

	protected GameObject mMoveEffect;

	protected bool mPause;

	public bool IsRushing { get; set; }

	protected NavMeshAgent mNavMeshAgent;
	protected List<NavMeshObstacle> mListNavMeshObstacle;

	protected Vector3 mLastPosition;

	protected Vector3 mDestination;
	/// <summary>
	/// When true, reaching attack range does not end the move; MoveTo sets it only for moves to a
	/// point, never for attack moves.
	/// </summary>
	protected bool mForceMove;
	/// <summary>
	/// Set while moveProcess or stopProcess is working; each coroutine waits until both are false,
	/// so agent and obstacle switching never overlap.
	/// </summary>
	protected bool mProcessingMove;
	protected bool mProcessingStop;
	public string name { get; protected set; }
	public int bingzhongCfgId{ get; protected set; }

	protected bool mAttacking;

	public bool IsAttacking
	{
		get { return mAttacking; } 
	}
	
	public bool IsStopping
	{
		get { return mProcessingStop; }
	}
	
	public Vector3 Destination
	{
		get { return mDestination; }
	}

	protected static CollisionInfo s_mCollisionInfo = new CollisionInfo();

	/// <summary>
	/// True while the current move targets an army rather than a point, which enables re-pathing in
	/// tickNavMove.
	/// </summary>
	protected bool mMoveToAttack;

	public ArmyUtils.ARMY_DATA ArmyData
	{
		get { return mArmyData; }
	}

	protected EmptyComponent mEmptyComponent;

	public bool retreat { get; protected set; }
	public bool backup { get; set; }

	/// <summary>
	/// Seconds of movement gathered in the current stuck-check window, with mStuckOffset holding
	/// the distance covered in that window.
	/// </summary>
	protected float mStuckProcessTime;
	protected float mStuckOffset;
	protected float mPauseDuration;
	protected float mSinceLastGetNearestTargetTime;
	/// <summary>
	/// Where TargetArmy stood when the attack path was last computed, used to decide whether a new
	/// path is worth computing.
	/// </summary>
	private Vector3 mMoveAttackTargetArmyPosition;
	
	public int hpMax
	{
		get { return mHpMax; }
	}

	public int hp
	{
		get { return mHp; }
		set { mHp = value; }
	}
	
	public int id
	{
		get { return mId; }
	}

	public float collisionRadius
	{
		get { return mArmyData.fColliderRadius; }
	}

	/// <summary>
	/// Own attack range plus own radius; isInAttackRadius also adds the enemy radius and subtracts
	/// ATTACK_OVERLAP.
	/// </summary>
	public float attackRadius
	{
		get { return mAttackRange + collisionRadius; }
	}

	public GameObject collider
	{
		get { return target; }
	}

	public bool auto { get; set; }

	public List<Role> ListSoldier
	{
		get { return mListSoldier; }
	}

	public int shiqi { get; set; }
	public int aiMotion { get; protected set; }
	public int aiRoute { get; protected set; }
	public int lasthp { get; set; }
	
	/// <summary>
	/// Writing raises OnArmyPositionChanged with this army's id when a handler is attached, so
	/// every write notifies listeners.
	/// </summary>
	public Vector3 position
	{
		get { return target.transform.position; }
		set 
		{ 
			target.transform.position = value;
			if (BattleEvent.OnArmyPositionChanged != null)
			{
				BattleEvent.OnArmyPositionChanged(id);
			}
		}
	}

	public Vector3 bornPosition { get; protected set; }

    protected bool mVisible = true;
	
	/// <summary>
	/// Repeated writes of the same value are ignored, so shadows are added or removed once per real
	/// change.
	/// </summary>
	public bool visible
	{
		get { return mVisible; }
		set
		{
			if (mVisible == value)
			{
				return;
			}
			
			mVisible = value;
			
			gameObject.SetActive(mVisible);
			foreach (Role role in mListRole)
			{
				if (mVisible)
				{
					Singleton<ShadowRenderer>.Instance.AddShadow(role);
				}
				else
				{
					Singleton<ShadowRenderer>.Instance.RemoveShadow(role);
				}
			}
		}
	}
	
	/// <summary>
	/// Keeps the full rotation in mRotation but turns the target only by its angle to the side's
	/// forward reference, folded into 0 to 90 degrees. For Blue, a yaw of 120 gives angle 120,
	/// folded to 60, so the target gets yaw 60; Red mirrors this as 180 minus the angle.
	/// </summary>
	public Quaternion rotation
	{
		get { return mRotation; }
		set 
		{ 
			mRotation = value;
			
			Quaternion right = Quaternion.identity;
			if (side == Side.Red)
			{
				right = Quaternion.LookRotation(Vector3.back);
			}
			float angle = Quaternion.Angle(right, mRotation);
			if (angle > 90)
			{
				angle = 180 - angle;
			}

			if (side == Side.Red)
			{
				target.transform.rotation = Quaternion.Euler(0, 180 - angle, 0);
			}
			else
			{
				target.transform.rotation = Quaternion.Euler(0, angle, 0);
			}
		}
	}

	public General general
	{
		get
		{
			return mGeneral as General;
		}
	}

	/// <summary>
	/// mScaleSpeed is in scale units per second; ScaleTo sets it from the distance and duration,
	/// and Tick moves mCurScale toward mDestScale.
	/// </summary>
	protected float mCurScale = 1;
    protected float mDestScale = 1;
    protected float mScaleSpeed = 100.0f / 1000.0f;

    protected readonly HashSet<Army> mSetAttack = new HashSet<Army>();

    /// <summary>
    /// Builds the whole army from a hero record: config lookups, the agent, obstacles, general and
    /// soldiers. It must run before any other member is used, since they dereference target,
    /// mGeneral and the lists.
    /// </summary>
    public void Instantiate(Hero hero, Side s, Vector3 pos, Quaternion rot)
	{
		mStuckProcessTime = 0;
		this.retreat = false;
		this.side = s;
		this.gameObject = new GameObject("Army_" + hero.id);
		this.target = new GameObject("ArmyTarget_" + hero.id);
		mEmptyComponent = Utils.AddComponentIfNotExist<EmptyComponent>(this.target);
		target.transform.position = pos;
		mRotation = rot;
		target.transform.rotation = rot;

		bornPosition = pos;

		gameObject.transform.position = Vector3.zero;
		gameObject.transform.rotation = Quaternion.identity;

		int bingzhongCfgId = 0;
		int career = 0;
		int modelId = 0;
		// Type 0 reads HeroCfg and type 1 reads NpcCfg; any other type leaves the config id at 0
		// and name unset.
		if(hero.type == 0)
		{
			HeroCfg heroCfg = HeroCfg.Get(hero.typeId);
			bingzhongCfgId = heroCfg.bingZhongCfgId;
			career = heroCfg.career;
			modelId = heroCfg.modelId;
			name = hero.name;
			this.bingzhongCfgId = heroCfg.bingZhongCfgId;
		}
		else if(hero.type == 1)
		{
			NpcCfg npcCfg = NpcCfg.Get(hero.typeId);
			bingzhongCfgId = npcCfg.bingZhongCfgId;
			career = npcCfg.career;
			modelId = npcCfg.modelId;
			name = hero.name;
			this.bingzhongCfgId = npcCfg.bingZhongCfgId;
		}
		
		mSoldierType = Role.Type.Daodun;
		BingZhongCfg bingZhongCfg= BingZhongCfg.Get(bingzhongCfgId);
		mAttackType = bingZhongCfg.attackType;
		mArmyData = ArmyUtils.GetArmyData();
		// Maps the config troop kind to a soldier role: 0 Daodun, 1 Qiang, 2 Qingqi, 3 Gong; other
		// values keep the Daodun default.
		switch(bingZhongCfg.bingZhong)
		{
		case 0:
			mSoldierType = Role.Type.Daodun;
			break;
		case 2:
			mSoldierType = Role.Type.Qingqi;
			break;
		case 1:
			mSoldierType = Role.Type.Qiang;
			break;
		case 3:
			mSoldierType = Role.Type.Gong;
			break;
		}
		
		// Only Blue armies get a BoxCollider, 2.6 times the collision radius wide and 4 high,
		// centred 2 units up.
		if (side == Side.Blue)
        {
            BoxCollider box = target.AddComponent<BoxCollider>();
            box.size = new Vector3(collisionRadius * 2.6f, 4.0f, collisionRadius * 2.6f);
            box.center = new Vector3(0, 2.0f, 0);
		}
		
        mHpMax = hero.hpMax;
        mHp = hero.hp;
		lasthp = mHp;
        speed = (float)hero.speed;
        mId = hero.id;
		shiqi = hero.shiqi;
		auto = true;
		// The config view range is stored at a tenth of its value, so 150 becomes 15 world units.
		viewRange = bingZhongCfg.viewRange * 0.1f;
		mAttackRange = hero.normalAtkRange;
		normalAttackId = hero.normalAtkId;
		
		// Acceleration and angular speed are unbounded so the agent reaches full speed at once,
		// and updateRotation is off because tickNavMove and the rotation setter do the turning.
		mNavMeshAgent = target.AddComponent<NavMeshAgent>();
		mNavMeshAgent.speed = speed;
		mNavMeshAgent.radius = collisionRadius * COLLISION_RADIUS_SCALE;
		mNavMeshAgent.height = 3.0f;
		mNavMeshAgent.acceleration = float.MaxValue;
		mNavMeshAgent.angularSpeed = float.MaxValue;
		mNavMeshAgent.updateRotation = false;
		mNavMeshAgent.autoBraking = true;
		mNavMeshAgent.autoRepath = true;
		mNavMeshAgent.autoTraverseOffMeshLink = false;
		
		// mNavMeshAgent会一直检测附近的navmeshobstacle，navmeshagent本身只能用于检测地图上静态的navmeshobstacle
		mNavMeshAgent.enabled = false;
		if (side == Side.Red)
		{
			mNavMeshAgent.avoidancePriority = 50;
		}
		else
		{
			mNavMeshAgent.avoidancePriority = 50;
		}

		// The obstacles parent is scaled to 1.8 times the collision radius in x and z, so obstacle
		// offsets of 0.5 land at 0.9 radius in world units.
		GameObject obstacles = new GameObject("obstacles");
		obstacles.transform.parent = target.transform;
		obstacles.transform.localPosition = Vector3.zero;
		obstacles.transform.localRotation = Quaternion.identity;
		obstacles.transform.localScale = new Vector3(
			collisionRadius * 2 * COLLISION_RADIUS_SCALE,
			3,
			collisionRadius * 2 * COLLISION_RADIUS_SCALE
			);

		addNavObstacle(obstacles);
		
		mListRole = new List<Role>();
		mListSoldier = new List<Role>();
		
		// 创建武将
		GameObject general = new GameObject("General");
		general.transform.parent = target.transform;
		general.transform.localPosition = Vector3.zero;
		general.transform.localRotation = Quaternion.identity;
		Role.Type type = Role.Type.Wenjiang;
		// Careers 0 and 1 make a Wujiang general; every other career makes a Wenjiang.
		if(career == 0 || career == 1)
			type = Role.Type.Wujiang;
		mGeneral = RoleCreater.Create(type);
		mGeneral.Instantiate(this, general, HeroModelCfg.Get(modelId).model);
		
		mListRole.Add(mGeneral);
		
		mSoldierMaxCount = 0;
		
		// 创建战士
		Vector3 offset = new Vector3(
			(mArmyData.iNumCol - 1) * 0.5f * mArmyData.fSpaceHor,
			0,
			-(mArmyData.iNumRow - 1) * 0.5f * mArmyData.fSpaceVer);
		
		// Each non-zero cell of btBattleArray becomes a soldier, with columns spread along x and
		// rows stepping back along -z. The offset centres the grid: 3 columns at spacing 2 give
		// offset 2, so columns 0, 1 and 2 sit at x = -2, 0 and 2. mSoldierMaxCount ends up as the
		// number of occupied cells.
		for (int i = 0; i < mArmyData.iNumRow; i++)
		{
			for (int j = 0; j < mArmyData.iNumCol; j++)
			{
				if (mArmyData.btBattleArray[i, j] != 0)
				{
					Vector3 soldierPosition = new Vector3(j * mArmyData.fSpaceHor, 0, -i * mArmyData.fSpaceVer);
					
					GameObject soldier = new GameObject("Soldier_" + i + "_" + j);
					soldier.transform.parent = target.transform;
					soldier.transform.localPosition = soldierPosition - offset;
					soldier.transform.localRotation = Quaternion.identity;
					
					Role role = RoleCreater.Create(mSoldierType);
					role.Instantiate(this, soldier, bingZhongCfg.resource);
					mListRole.Add(role);
					mListSoldier.Add(role);
					++mSoldierMaxCount;
				}
			}
		}
	}

	/// <summary>
	/// While paused nothing advances, including scale tweening, steering and attack facing.
	/// </summary>
	public void Tick(float deltaTime)
	{
		if (mPause)
		{
			return;
		}

		// Adds speed times deltaTime and snaps once it passes the goal. From 1 toward 1.5 at speed
		// 1 and deltaTime 0.6, it reaches 1.6, speed times (1.6 - 1.5) is positive, so it clamps
		// to 1.5. The same test works when shrinking, since both factors are then negative.
		if (mDestScale != mCurScale)
		{
			mCurScale += mScaleSpeed * deltaTime;
			if (mScaleSpeed * (mCurScale - mDestScale) > 0)
			{
				mCurScale = mDestScale;
			}
			SetScale(mCurScale);
		}

		tickNavMove(deltaTime);
		
		// The move effect follows mMoving except after a retreat, when it is left as it is.
		if (mMoveEffect && !this.retreat)
		{
			mMoveEffect.SetActive(mMoving);
		}
		
		updateAttackStatus();
	}

	public void TickRole(float deltaTime)
	{
		foreach (Role role in mListRole)
		{
			role.Tick(deltaTime);
		}
	}
	
	/// <summary>
	/// Pauses roles, the move effect and the agent together; the move and stop coroutines also wait
	/// while mPause is set.
	/// </summary>
	public void Pause(bool pause)
    {
		mPause = pause;
		
        foreach (Role role in mListRole)
        {
            role.Pause(mPause);
        }
		
		Utils.PauseEffect(mMoveEffect, pause);
		
		pauseNavMeshAgent(mPause);
	}
	
	/// <summary>
	/// Acts only when the agent is enabled on an active target and the army has not retreated,
	/// because stopping or resuming a disabled agent has no path to act on.
	/// </summary>
	protected void pauseNavMeshAgent(bool pause)
	{
		if (mNavMeshAgent && target.activeSelf && mNavMeshAgent.enabled && !retreat)
		{
			if (pause)
			{
                // 防止nav坐标偏离地面
                mNavMeshAgent.Stop(true);
            }
			else
			{
				mNavMeshAgent.Resume();
			}
		}
	}
	
    /// <summary>
    /// Pushes every soldier outward from the army centre to between 2.1 and 2.4 times its current
    /// distance; entries that are General are skipped.
    /// </summary>
    public void Explode()
    {
		foreach (Role soldier in ListSoldier)
		{
			if (soldier is General)
			{
				continue;
			}
			
			Vector3 dir = soldier.target.transform.position - position;
			Vector3 normalizedDir = dir.normalized;
			float oldLength = dir.magnitude;
			
			// show if being moving
			if (mMoving)
			{
				soldier.Stop();
			}
			
			soldier.Explode(position + normalizedDir * oldLength * UnityEngine.Random.Range(2.1f, 2.4f));
		}
    }
	
	public void SetScale(float scale)
	{
		mCurScale = scale;
		
		foreach (Role role in mListRole)
		{
			role.SetScale(scale);
		}
	}
	
	/// <summary>
	/// Sets the speed that Tick applies, so a duration of 0 gives an infinite speed and Tick snaps
	/// to the goal on the next frame.
	/// </summary>
	public void ScaleTo(float destScale, float duration)
	{
		mDestScale = destScale;
		mScaleSpeed = (mDestScale - mCurScale) / duration;
	}

	/// <summary>
	/// Leaving the moving state ends any rush. After a manual order (auto false) it stops all roles
	/// and marks SinceLastOrderTime as -1, and then returns control to auto.
	/// </summary>
	public bool IsMoving
	{
		get { return mMoving; }
		protected set
		{
			if (mMoving == value)
			{
				return;
			}

			mMoving = value;
			if (!mMoving)
			{
				IsRushing = false;
				if (!auto)
				{
					foreach (Role role in mListRole)
					{
						role.Stop();
					}
					
					SinceLastOrderTime = -1.0f;
				}
				auto = true;
			}
		}
	}
	
	/// <summary>
	/// Releases and forgets every role and destroys the move effect; the target and obstacle
	/// objects are not destroyed here.
	/// </summary>
	public void Release()
	{
        foreach (Role role in mListRole)
        {
            role.Release();
        }
		mListRole.Clear();
		mListSoldier.Clear();

		UnityEngine.Object.Destroy(mMoveEffect);
	}

	/// <summary>
	/// Each prefab is deactivated before it is cloned so the clones start hidden until a Show call
	/// turns them on. The retreat effects are not cloned, and GetRetreatEffect returns them as
	/// loaded.
	/// </summary>
	public static void LoadResource()
	{
		s_mSelect = Resources.Load("select") as GameObject;
		s_mSelect.SetActive(false);
		s_mSelect = GameObject.Instantiate(s_mSelect) as GameObject;
		s_mTarget = Resources.Load("target") as GameObject;
		s_mTarget.SetActive(false);
		s_mTarget = GameObject.Instantiate(s_mTarget) as GameObject;
		s_mBackup = Resources.Load("backup") as GameObject;
		s_mBackup.SetActive(false);
		s_mBackup = GameObject.Instantiate(s_mBackup) as GameObject;
		s_mRetreatRed = Resources.Load("retreat_red") as GameObject;
		s_mRetreatRed.SetActive(false);
		s_mRetreatBlue = Resources.Load("retreat_blue") as GameObject;
		s_mRetreatBlue.SetActive(false);
	}

	/// <summary>
	/// Only the three clones are destroyed; the retreat references are just cleared.
	/// </summary>
	public static void ReleaseResource()
	{
		UnityEngine.Object.Destroy(s_mSelect);
		UnityEngine.Object.Destroy(s_mTarget);
		UnityEngine.Object.Destroy(s_mBackup);
		s_mSelect = null;
		s_mTarget = null;
		s_mBackup = null;
		s_mRetreatRed = null;
		s_mRetreatBlue = null;
	}

	public static void ShowSelect(Army army)
	{
		showGameObject(army, s_mSelect, Vector3.one);
	}
	
	/// <summary>
	/// The event receives 0 when no army is given, and the marker then stays wherever it was last
	/// shown.
	/// </summary>
	public static void ShowTarget(Army army)
	{
		if (BattleEvent.OnArmyTargetDisplay != null)
		{
			BattleEvent.OnArmyTargetDisplay(army == null ? 0 : army.id);
		}
		
		if (army == null)
		{
			return;
		}

		// Turning the marker off and on again makes its components run their enable logic afresh
		// each time a target is shown.
		s_mTarget.SetActive(false);
		s_mTarget.SetActive(true);
		s_mTarget.transform.parent = army.target.transform;
		s_mTarget.transform.localScale = Vector3.one;
		s_mTarget.transform.localPosition = new Vector3(0, 5.0f, 0);
	}

	/// <summary>
	/// The effect is placed at height 0.03 whatever y the caller passes.
	/// </summary>
	public static void ShowBackupEffect(Vector3 pos, bool show)
	{
		pos.y = 0.03f;
		s_mBackup.transform.position = pos;
		s_mBackup.SetActive(show);
	}

	public void Highlight(bool highlight)
	{
		foreach (Role role in mListRole)
		{
			role.Highlight(highlight);
		}
	}

	/// <summary>
	/// A null army hides the marker; otherwise it is attached just above the army's target and
	/// shown.
	/// </summary>
	private static void showGameObject(Army army, GameObject go, Vector3 localScale)
	{
		if (army != null)
		{
			go.transform.parent = army.target.transform;
			go.transform.localPosition = new Vector3(0, 0.06f, 0);
			go.transform.localScale = localScale;
			go.SetActive(true);
		}
		else
		{
			go.SetActive(false);
		}
	}




	/// <summary>
	/// Steers toward the direction actually travelled since last frame, then decides whether to
	/// stop for attack range, arrival or being stuck, or to re-path toward a moving target.
	/// </summary>
	protected void tickNavMove(float deltaTime)
	{
		if (!IsMoving)
		{
			mLastPosition = position;
			return;
		}
		
		// The displacement since the previous tick, which also feeds the stuck check below.
		Vector3 movingDir = position - mLastPosition;
		
		Quaternion dirRot = Utils.LookRotation(movingDir, rotation);
		float angle = Quaternion.Angle(rotation, dirRot);
		// When travel is more than 90 degrees from the current facing, the facing is first flipped
		// to its reverse so the turn that follows is the shorter one.
		if (angle > 90)
		{
			rotation = Quaternion.LookRotation(rotation * Vector3.back);
		}
		
		angle = Quaternion.Angle(rotation, dirRot);
		// Quaternion.Lerp clamps t, so with t = deltaTime times 30 over angle the turn is about 30
		// degrees per second. At 60 degrees and deltaTime 0.1, t is 0.05.
		rotation = Quaternion.Lerp(rotation, dirRot, deltaTime * 30 / angle);
		
		mLastPosition = position;
		
		// 奇怪了，这里能恢复root motion里的y坐标
		position = position;

		keepMoving(dirRot);
		
		// Reaching attack range ends an attack move but not a forced move.
		if (canAttackTarget() && !mForceMove)
		{
			bool lastStoppedWhileAttacking = IsAttacking;
			Stop(false);		// stop will trigger mAttacking to false
			
			if (lastStoppedWhileAttacking)
			{
				NormalAttack(TargetArmy);
			}
		}
		else if ((position - mDestination).sqrMagnitude < MIN_SQR_DISTANCE)
		{
			// Arrival: within 1 unit of mDestination.
			Stop(false);
		}
		else
		{
			// At most once per GET_NEAREST_TARGET_INTERVAL, and only if the target moved more than
			// 1 unit since the last path, new attack positions are computed. A new moveProcess
			// starts only when no move or stop coroutine is running.
			mSinceLastGetNearestTargetTime += deltaTime;
			if (mMoveToAttack && TargetArmy != null
			    && mSinceLastGetNearestTargetTime > GET_NEAREST_TARGET_INTERVAL
			    && !TargetArmy.retreat)
			{
				mSinceLastGetNearestTargetTime = 0;
				if ((mMoveAttackTargetArmyPosition - TargetArmy.position).sqrMagnitude > MIN_SQR_DISTANCE)
				{
					List<Vector3> listNearestAtkPos = getNearestAttackPos(TargetArmy);
					SinceLastOrderTime = 0;
					if (!mProcessingMove && !mProcessingStop && target.activeSelf)
					{
						mEmptyComponent.StartCoroutine(moveProcess(listNearestAtkPos));
					}
					mMoveAttackTargetArmyPosition = TargetArmy.position;
				}
			}

			// Over each window of just over 30 seconds of movement, the covered distance is
			// compared with 0.2 times speed times STUCK_STOP_DURATION. At speed 5 that is 1 unit,
			// and covering less stops the army.
			float d = movingDir.magnitude;
    		mStuckOffset += d;
			
			if (mStuckProcessTime > 30.0f)
			{
				// if accumulated offset < SPEED_PER_SEC * STUCK_STOP_DURATION then stop moving
				if (mStuckOffset < STUCK_STOP_OFFSET_SCALE * speed * STUCK_STOP_DURATION
				    && !IsRushing)	// 冲车单位不受卡住影响
				{
					Stop(false);
				}
				
				mStuckOffset = 0;
				mStuckProcessTime = 0;
			}
			else
			{
				mStuckProcessTime += deltaTime;
			}
		}
	}

	/// <summary>
	/// False with no target army; otherwise the range test below.
	/// </summary>
	protected bool canAttackTarget()
	{
		if (TargetArmy == null)
		{
			return false;
		}
		
		return isInAttackRadius(TargetArmy);
	}
	
	/// <summary>
	/// Centre distance must be at most own range plus both radii minus ATTACK_OVERLAP. With range 2
	/// and both radii 1.5, anything within 4.0 counts.
	/// </summary>
	public bool isInAttackRadius(Army army)
	{
		if ((position - army.position).magnitude <= attackRadius + army.collisionRadius - ATTACK_OVERLAP)
		{
			return true;
		}
		
		return false;
	}
	
	protected void keepMoving(Quaternion rot)
	{
		foreach (Role role in mListRole)
		{
			role.KeepMoving(rot);
		}
	}

	public void SetAttackRange(float attackRange)
	{
		mAttackRange = attackRange;
	}
	
	/// <summary>
	/// Records the destination and target without moving, so Stop and tickNavMove see them.
	/// </summary>
	public void ShowPathInfo(Vector3 targetPos, Army targetArmy)
    {
        mDestination = targetPos;
        TargetArmy = targetArmy;
    }

	/// <summary>
	/// Starts a move to a point (targetArmy null) or toward an attack position around targetArmy.
	/// It is ignored when speed is 0 or the target is retreating, and it stops the army instead
	/// when TargetArmy is already in range.
	/// </summary>
	public void MoveTo(Vector3 dest, bool forceMove, Army targetArmy)
	{
		if (mSpeed == 0)
		{
			return;
		}
		
		// Checks the previous TargetArmy, not the one passed in, since TargetArmy is only replaced
		// further down.
		if (canAttackTarget())
		{
			if (IsMoving)
			{
				Stop(false);
			}
			
			return;
		}
		
		List<Vector3> listNearestAtkPos = null;
		
		if (targetArmy == null)
		{
			listNearestAtkPos = new List<Vector3>();
			mForceMove = forceMove;
			mDestination = dest;

			listNearestAtkPos.Add(dest);
			mMoveToAttack = false;
		}
		else
		{
			if (targetArmy.retreat)
			{
				return;
			}

			// An attack move keeps the current TargetArmy and its position so tickNavMove can
			// follow it.
			mMoveToAttack = true;
			TargetArmy = targetArmy;
			mMoveAttackTargetArmyPosition = targetArmy.position;

			listNearestAtkPos = getNearestAttackPos(targetArmy);
			mForceMove = false;
		}
		// The stuck window restarts with every new order.
		mStuckProcessTime = 0;
		mStuckOffset = 0;
		// Writes the field directly, so the IsMoving setter's stop side effects do not run, and
		// clears attacking so Stop will act later.
		mMoving = true;
		mAttacking = false;

		// moveProcess waits by itself for any running move or stop coroutine.
		if (target.activeSelf)
		{
			mEmptyComponent.StartCoroutine(moveProcess(listNearestAtkPos));
		}
	}
	
	/// <summary>
	/// Waits for any running move or stop coroutine and for unpause, switches from obstacles to the
	/// agent, then sends the agent to the best of the candidate destinations. listDest always has
	/// at least one entry, because both callers put one in.
	/// </summary>
	private IEnumerator moveProcess(List<Vector3> listDest)
	{
		while (mProcessingStop || mProcessingMove)
		{
			yield return true;
		}

		while (mPause)
		{
			yield return true;
		}

		IsMoving = true;
		mProcessingMove = true;
		
		if (mNavMeshAgent && target.activeSelf)
		{
			// wait for all NavMeshObstacle turn off
			yield return Utils.StartConroutine(switchToNavMeshAgent());
			
			// if there are several dest choose closest to path
			Vector3 nearestDest = listDest[0];
			float minDistance = float.MaxValue;
			// With several candidates, each is scored by walking its path corners plus the
			// straight gap from the last corner to the candidate. A path that cannot beat the best
			// so far is cut short.
			if (listDest.Count > 1)
			{
				for (int i = 0; i < listDest.Count; i++)
				{
					Vector3 dest = listDest[i];
					NavMeshPath path = new NavMeshPath();
					mNavMeshAgent.CalculatePath(dest, path);
					
					float distance = 0;
					if (path.corners.Length > 1)
					{
						bool alreadyexceed = false;
						for (int index = 1; index < path.corners.Length; index++)
						{
							distance += (path.corners[index] - path.corners[index - 1]).magnitude;
							if (distance > minDistance)
							{
								alreadyexceed = true;
								break;
							}
						}
						if (!alreadyexceed)
						{
							distance += (dest - path.corners[path.corners.Length - 1]).magnitude;
						}
						
						if (distance < minDistance)
						{
							nearestDest = dest;
							minDistance = distance;
						}
					}
					else
					{
						// A path of one corner or fewer is taken at once as distance 0, ending the
						// search.
						minDistance = 0;
						nearestDest = dest;
						break;
					}
				}
			}

			// The chosen point replaces mDestination, which the arrival check in tickNavMove
			// compares against.
			mDestination = nearestDest;
			mNavMeshAgent.SetDestination(mDestination);

			mNavMeshAgent.autoRepath = true;
		}
		
		// A pause that arrived while the coroutine ran stops the agent it just started.
		if (mPause)
        {
            pauseNavMeshAgent(true);
        }
		
		mProcessingMove = false;
	}

	/// <summary>
	/// The agent and the carving obstacles sit on the same target, so the obstacles are all
	/// disabled first, a frame at a time, before the agent is enabled. Each loop gives up after 200
	/// frames.
	/// </summary>
	private IEnumerator switchToNavMeshAgent()
	{
		if (mNavMeshAgent.enabled && isNavObstacleDisabled())
		{
			yield break;
		}

		int cnt = 0;
		while (!isNavObstacleDisabled() && cnt < 200)
		{
			foreach (NavMeshObstacle navMeshObstacle in mListNavMeshObstacle)
			{
				navMeshObstacle.enabled = false;
			}
			yield return true;
			++cnt;
		}

		cnt = 0;
		while (!mNavMeshAgent.enabled && cnt < 200)
		{
			mNavMeshAgent.enabled = true;
			yield return true;
			++cnt;
		}
	}

	/// <summary>
	/// The reverse of switchToNavMeshAgent: disable the agent, then enable every obstacle so a
	/// standing army carves the navmesh for others, each loop capped at 200 frames.
	/// </summary>
	private IEnumerator switchToNavMeshObstacle()
	{
		if (mListNavMeshObstacle == null)
		{
			yield break;
		}

		if (!mNavMeshAgent.enabled && isNavObstacleEnabled())
		{
			yield break;
		}

		int cnt = 0;
		while (mNavMeshAgent.enabled && cnt < 200)
		{
			mNavMeshAgent.enabled = false;
			yield return true;
			++cnt;
		}

		cnt = 0;
		while (!isNavObstacleEnabled() && cnt < 200)
		{
			foreach (NavMeshObstacle navMeshObstacle in mListNavMeshObstacle)
			{
				navMeshObstacle.enabled = true;
			}
			yield return true;
			++cnt;
		}
	}

	/// <summary>
	/// True when there is no list or every obstacle is off.
	/// </summary>
	private bool isNavObstacleDisabled()
	{
		if (mListNavMeshObstacle == null)
		{
			return true;
		}

		foreach (NavMeshObstacle navMeshObstacle in mListNavMeshObstacle)
		{
			if (navMeshObstacle.enabled)
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// False when there is no list or any obstacle is off.
	/// </summary>
	private bool isNavObstacleEnabled()
	{
		if (mListNavMeshObstacle == null)
		{
			return false;
		}

		foreach (NavMeshObstacle navMeshObstacle in mListNavMeshObstacle)
		{
			if (!navMeshObstacle.enabled)
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Does nothing unless the army is moving or attacking, or force is set. It stops every role
	/// and starts stopProcess unless one is already running.
	/// </summary>
	public void Stop(bool force = false)
	{
		if ((!IsMoving) && (!mAttacking) && (!force))
		{
			return;
		}
		
		mStuckProcessTime = 0;
		mStuckOffset = 0;
		foreach (Role role in mListRole)
		{
			role.Stop();
		}
		
		// The path drawing is removed when there is no target army or the army is within 1 unit of
		// its destination; otherwise it stays.
		if(TargetArmy == null)
		{
			Singleton<SpearPathRenderer>.Instance.Remove(mId);
		}
		else if((mDestination - position).sqrMagnitude < MIN_SQR_DISTANCE)
		{         
			Singleton<SpearPathRenderer>.Instance.Remove(mId);         
		}

		IsMoving = false;
		mAttacking = false;
		
		// mEmptyComponent is on target, so no coroutine starts while target is inactive.
		if (!mProcessingStop && target.activeSelf)
		{
			mEmptyComponent.StartCoroutine(stopProcess());
		}
	}
	
	/// <summary>
	/// Waits for any running move or stop and for unpause, halts the agent and clears its path,
	/// then hands the army back to obstacles.
	/// </summary>
	private IEnumerator stopProcess()
	{
		while (mProcessingStop || mProcessingMove)
		{
			yield return true;
		}

		while (mPause)
		{
			yield return true;
		}

		mProcessingStop = true;
		
		if (mNavMeshAgent && target.activeSelf)
		{
			if (mNavMeshAgent.enabled)
			{
				mNavMeshAgent.Stop(true);
				mNavMeshAgent.path.ClearCorners();
			}

			yield return Utils.StartConroutine(switchToNavMeshObstacle());
		}
		mProcessingStop = false;
	}
	
	/// <summary>
	/// Runs only once. Pending move and stop coroutines are dropped, the target and every role
	/// under it are hidden, and the general and soldiers play death toward the chosen directions.
	/// </summary>
	public void Retreat()
	{
		if (retreat)
		{
			return;
		}

		mEmptyComponent.StopAllCoroutines();
		retreat = true;

		target.SetActive(false);

		// The general falls backward when this battle is the attacker's and forward otherwise,
		// reversed for Red; soldiers fall away from the army centre.
		Vector3 dieDir = Singleton<BattleMgr>.Instance.IsAttacker ? Vector3.back : Vector3.forward;
		if (side == Side.Red)
		{
			dieDir = -dieDir;
		}
		mGeneral.Die(dieDir);
		foreach (Role role in mListSoldier)
		{
			role.Die(role.position - position);
		}

		// Started through Utils because coroutines do not run on the now inactive target.
		Utils.StartConroutine(switchToNavMeshObstacle());
	}

	public static GameObject GetRetreatEffect(bool blueSide)
	{
		if (blueSide)
		{
			return s_mRetreatBlue;
		}
		else
		{
			return s_mRetreatRed;
		}
	}

	/// <summary>
	/// A retreating target counts as none, which ends attacking and forces a Stop.
	/// </summary>
	public void NormalAttack(Army army)
	{
		if (army!=null && army.retreat)
		{
			army = null;
		}

		AttackingArmy = army;
		if (AttackingArmy != null)
		{
			mAttacking = true;
			
			mGeneral.NormalAttack();
            foreach (Role role in mListSoldier)
            {
                role.NormalAttack();
            }
		}
		else
		{
			mAttacking = false;
			Stop(true);
		}
	}

	public void PerformSkill()
	{
		mGeneral.PerformSkill();
	}

	/// <summary>
	/// Living soldiers follow hp over hpMax, rounded up. With hp 550, hpMax 1000 and 10 soldiers,
	/// integer maths gives 5, the fraction 0.5 remains, so 6 live; any positive hp keeps at least
	/// one.
	/// </summary>
	protected void hpChanged(Vector3 actionDir)
	{
		// 军队血量变化引起士兵数量同步变化
		int liveNum = hp * mSoldierMaxCount / hpMax;
		if ((float)hp * (float)mSoldierMaxCount / hpMax - liveNum > 0)
		{
			liveNum++;
		}
		
		Utils.Clamp<int>(ref liveNum, 0, mSoldierMaxCount);
		int curNum = mListSoldier.Count;
		
		// Random soldiers die, turned up to 30 degrees off the hit direction, and are kept for
		// revival.
		while (curNum > liveNum)
		{
			int index = UnityEngine.Random.Range(0, curNum);
			mListSoldier[index].Die(Quaternion.Euler(0, UnityEngine.Random.Range(-30.0f, 30.0f), 0) * actionDir);
			
			if (mListDeadSoldier == null)
			{
				mListDeadSoldier = new List<Role>();
			}
			
			mListDeadSoldier.Add(mListSoldier[index]);
			mListSoldier.RemoveAt(index);
			
			curNum = mListSoldier.Count;
		}
		
		// Revival can only follow earlier deaths, because liveNum never exceeds mSoldierMaxCount,
		// so mListDeadSoldier exists and holds enough entries.
		if (curNum < liveNum)
		{
			for (int i = 0; i < (liveNum - curNum); i++)
			{
				Soldier soldier = mListDeadSoldier[0] as Soldier;
				soldier.Relive();
				
				mListSoldier.Add(soldier);
				mListDeadSoldier.RemoveAt(0);
			}
		}
	}

	/// <summary>
	/// A zero direction is replaced by Vector3.back so dying soldiers still have a direction.
	/// </summary>
	public void OnAttacked(Vector3 attackDir)
	{
		if (attackDir.normalized == Vector3.zero)
		{
			attackDir = Vector3.back;
		}
		hpChanged(attackDir);
	}

	/// <summary>
	/// With no target every role stops attacking each tick; otherwise roles that are standing still
	/// turn to face the target.
	/// </summary>
	protected void updateAttackStatus()
	{
		if (AttackingArmy == null)
		{
			mGeneral.StopAttack();
            foreach (Role role in mListSoldier)
            {
				role.StopAttack();
            }
			return;
		}
		
		Vector3 attackDir = AttackingArmy.position - position;
		Vector3 normalizedAttackDir = attackDir.normalized;
		if (!mGeneral.IsMoving())
		{
			mGeneral.rotation = Utils.LookRotation(normalizedAttackDir, mGeneral.rotation);
		}
		
		// update rotation
		foreach (Role role in mListSoldier)
		{
			if (!role.IsMoving())
			{
				role.rotation = Utils.LookRotation(normalizedAttackDir, role.rotation);
			}
		}
	}

	/// <summary>
	/// Compares squared distances, so enemies more than about 316 units away are never returned and
	/// the result can be null.
	/// </summary>
	protected Role getNearestEnemySoldier(Role soldier, Army enemyArmy)
	{
		float nearestMagnitude = 100000;
		Role nearestRole = null;
		foreach (Role enemyRole in enemyArmy.ListSoldier)
		{
			float d = (enemyRole.position - soldier.position).sqrMagnitude;
			if (d < nearestMagnitude)
			{
				nearestMagnitude = d;
				nearestRole = enemyRole;
			}
		}
		
		return nearestRole;
	}
	
	public void RemoveFromAttackSet(Army army)
	{
		mSetAttack.Remove(army);
	}

	/// <summary>
	/// The clone is parented under the general so it travels with the army.
	/// </summary>
	public void AttachMoveEffect(GameObject moveEffect)
	{
		mMoveEffect = GameObject.Instantiate(moveEffect) as GameObject;
		mMoveEffect.name = moveEffect.name;
		mMoveEffect.transform.parent = mGeneral.transform;
		mMoveEffect.transform.localPosition = new Vector3(0, 0.01f, 0);
		mMoveEffect.transform.localRotation = Quaternion.identity;
	}
	
	// 设置阻挡障碍物区域布局
	private void addNavObstacle(GameObject go)
	{
        // Nine obstacles: one at the centre, four at 0.5 on the axes and four on the diagonals at
        // 0.3536, which is 0.5 divided by the square root of 2, so all outer ones sit on the same
        // circle. Calling again clears the list but keeps old objects.
        if (mListNavMeshObstacle == null)
		{
			mListNavMeshObstacle = new List<NavMeshObstacle>();
		}
		else
		{
			mListNavMeshObstacle.Clear();
		}

		GameObject navObstacle;
		
		navObstacle = new GameObject("obstacle0");
		navObstacle.transform.parent = go.transform;
		navObstacle.transform.localPosition = Vector3.zero;
		navObstacle.transform.localRotation = Quaternion.identity;
		navObstacle.transform.localScale = Vector3.one;
		
		NavMeshObstacle obstacle = navObstacle.AddComponent<NavMeshObstacle>();
		mListNavMeshObstacle.Add(obstacle);

		navObstacle = new GameObject("obstacle1");
		navObstacle.transform.parent = go.transform;
		navObstacle.transform.localPosition = new Vector3(-0.5f, 0, 0);
		navObstacle.transform.localRotation = Quaternion.identity;
		navObstacle.transform.localScale = Vector3.one;
		
		obstacle = navObstacle.AddComponent<NavMeshObstacle>();
		mListNavMeshObstacle.Add(obstacle);

		navObstacle = new GameObject("obstacle2");
		navObstacle.transform.parent = go.transform;
		navObstacle.transform.localPosition = new Vector3(0.5f, 0, 0);
		navObstacle.transform.localRotation = Quaternion.identity;
		navObstacle.transform.localScale = Vector3.one;
		
		obstacle = navObstacle.AddComponent<NavMeshObstacle>();
		mListNavMeshObstacle.Add(obstacle);

		navObstacle = new GameObject("obstacle3");
		navObstacle.transform.parent = go.transform;
		navObstacle.transform.localPosition = new Vector3(0, 0, 0.5f);
		navObstacle.transform.localRotation = Quaternion.identity;
		navObstacle.transform.localScale = Vector3.one;
		
		obstacle = navObstacle.AddComponent<NavMeshObstacle>();
		mListNavMeshObstacle.Add(obstacle);

		navObstacle = new GameObject("obstacle4");
		navObstacle.transform.parent = go.transform;
		navObstacle.transform.localPosition = new Vector3(0, 0, -0.5f);
		navObstacle.transform.localRotation = Quaternion.identity;
		navObstacle.transform.localScale = Vector3.one;
		
		obstacle = navObstacle.AddComponent<NavMeshObstacle>();
		mListNavMeshObstacle.Add(obstacle);

		navObstacle = new GameObject("obstacle5");
		navObstacle.transform.parent = go.transform;
		navObstacle.transform.localPosition = new Vector3(0.3536f, 0, 0.3536f);
		navObstacle.transform.localRotation = Quaternion.identity;
		navObstacle.transform.localScale = Vector3.one;
		
		obstacle = navObstacle.AddComponent<NavMeshObstacle>();
		mListNavMeshObstacle.Add(obstacle);

		navObstacle = new GameObject("obstacle6");
		navObstacle.transform.parent = go.transform;
		navObstacle.transform.localPosition = new Vector3(-0.3536f, 0, -0.3536f);
		navObstacle.transform.localRotation = Quaternion.identity;
		navObstacle.transform.localScale = Vector3.one;
		
		obstacle = navObstacle.AddComponent<NavMeshObstacle>();
		mListNavMeshObstacle.Add(obstacle);

		navObstacle = new GameObject("obstacle7");
		navObstacle.transform.parent = go.transform;
		navObstacle.transform.localPosition = new Vector3(-0.3536f, 0, 0.3536f);
		navObstacle.transform.localRotation = Quaternion.identity;
		navObstacle.transform.localScale = Vector3.one;
		
		obstacle = navObstacle.AddComponent<NavMeshObstacle>();
		mListNavMeshObstacle.Add(obstacle);

		navObstacle = new GameObject("obstacle8");
		navObstacle.transform.parent = go.transform;
		navObstacle.transform.localPosition = new Vector3(0.3536f, 0, -0.3536f);
		navObstacle.transform.localRotation = Quaternion.identity;
		navObstacle.transform.localScale = Vector3.one;
		
		obstacle = navObstacle.AddComponent<NavMeshObstacle>();
		mListNavMeshObstacle.Add(obstacle);

		// Carving obstacles cut holes in the navmesh, recomputed when they move more than 0.1.
		foreach (NavMeshObstacle o in mListNavMeshObstacle)
		{
			o.carving = true;
			o.carvingMoveThreshold = 0.1f;
		}
	}
	
    /// <summary>
    /// Candidate spots form 12 points, 30 degrees apart, on a circle around the attacked army,
    /// starting from the side facing this army. Those that are reachable and free of other armies
    /// are kept. The radius is (enemy radius plus own range) times 0.9 minus 0.5: radius 2 and
    /// range 3 give 4.0.
    /// </summary>
    private List<Vector3> getNearestAttackPos(Army attacked)
    {
        List<Vector3> listNearestPos = new List<Vector3>();

        Vector3 offset;
        Vector3 attackingOffset;
            
		Vector3 attackDir = attacked.position - position;
        offset = - attackDir.normalized * ((attacked.collisionRadius + mAttackRange) * COLLISION_RADIUS_SCALE - 0.5f);

		attackingOffset = offset;
		Vector3 attackPos = attacked.position + offset;
		
		// The attacked army is excluded from the overlap test, since every spot lies within its
		// reach.
		HashSet<Army> setExcept = new HashSet<Army>() { attacked };
		if (canPosArrived(attackPos, setExcept))
		{
			listNearestPos.Add(attackPos);
		}

		// 检查攻击范围的左右30度角
        for (int i = 1; i < 6; i++)
        {
			// Adds the points at plus and minus 30, 60, 90, 120 and 150 degrees; 180 follows the
			// loop.
			attackingOffset = Quaternion.Euler(0, 30 * i, 0) * offset;
			attackPos = attacked.position + attackingOffset;
			if (canPosArrived(attackPos, setExcept))
			{
				listNearestPos.Add(attackPos);
			}

			attackingOffset = Quaternion.Euler(0, -30 * i, 0) * offset;
			attackPos = attacked.position + attackingOffset;
			if (canPosArrived(attackPos, setExcept))
			{
				listNearestPos.Add(attackPos);
			}
        }

		attackingOffset = Quaternion.Euler(0, 180, 0) * offset;
		attackPos = attacked.position + attackingOffset;
		if (canPosArrived(attackPos, setExcept))
		{
			listNearestPos.Add(attackPos);
		}

		// If every spot was rejected, the facing spot is returned anyway so callers always get one
		// destination.
		if (listNearestPos.Count == 0)
		{
			listNearestPos.Add(attacked.position + offset);
		}
		
        return listNearestPos;
    }

    /// <summary>
    /// A spot is usable when the battlefield says it is reachable and no other army, apart from the
    /// excluded ones, overlaps a circle of the two collision radii around it.
    /// </summary>
    private bool canPosArrived(Vector3 pos, HashSet<Army> setExcept)
	{
		if (!BattleField.IsReachable(pos))
		{
			return false;
		}

		foreach (Army army in Singleton<ArmyMgr>.Instance.ListArmyAll)
		{
			if (army == this)
            {
                continue;
            }
			
			if (setExcept.Contains(army))
			{
				continue;
			}
			
			float r = collisionRadius + army.collisionRadius;
			// A square test on x and z rejects far armies cheaply before the exact circle test.
			if ((Mathf.Abs(army.position.x - pos.x) > r)
			   || (Mathf.Abs(army.position.z - pos.z) > r))
			{
				continue;
			}
			
			Vector3 squareDistance = pos - army.position;
			if (squareDistance.sqrMagnitude < r * r)
			{
				return false;
			}
		}
		
		return true;
	}
}
