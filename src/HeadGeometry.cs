/*
 * Keeps a head marker attached to one army in screen space and a four-point outline running from
 * the army's base out past the head, so heads of different armies can be tested for overlap. Init
 * places the head relative to the army; after that, TickPosition re-projects the army each frame,
 * rebuilds the outline and raises a screen-position event once the head has moved far enough.
 * Rotate and Move only set a target offset. TickMove slides the offset toward that target, and the
 * new screen position and outline appear on the next TickPosition. Collide tests a candidate
 * rotation against another instance's current outline.
 */
using UnityEngine;

public sealed class HeadGeometry
{
	/// <summary>
	/// Length from the head to the outline's tip, and also the full width across the head end of
	/// the outline.
	/// </summary>
	const float HEAD_WIDTH = 45f;
	/// <summary>
	/// Distance threshold shared by TickPosition, for reporting a position change, and by Move, for
	/// ignoring a target; it is compared squared.
	/// </summary>
	const float MIN_HEAD_MOVE_DIST = 0.1f;
	/// <summary>
	/// Units per second that TickMove slides the head offset.
	/// </summary>
	const float	mSpeed = 100f;
	/// <summary>
	/// Screen position of the army with z forced to 0, refreshed by updateArmyTransform.
	/// </summary>
	Vector3 mArmyPos;
	Quaternion mArmyRotation;
	Vector3 mHeadPos;
    /// <summary>
    /// Last head position reported through OnHeadScreenPositionChanged, not the position from the
    /// previous frame.
    /// </summary>
    Vector3 mLastHeadPos;
	Quaternion mRotation;
	/// <summary>
	/// Head offset from mArmyPos; TickMove animates this value and updateTransform adds it to the
	/// army position.
	/// </summary>
	Vector3 mHeadLocalPosition;
	int mId;
	bool mIsHeadMoving = false;
	Army mArmy;
	Vector3 mDest;
	float mArmyWidth = 30f; // 兵士宽度（像素）,纵深方向
    
    /// <summary>
    /// Read by other instances' Collide as the polygon to test against, so it must stay current
    /// through updateTransform.
    /// </summary>
    readonly Vector2[] mVertices = new Vector2[4];  // 当前模型在屏幕空间的图形;
    /// <summary>
    /// Scratch outline that Collide fills in for a candidate pose, leaving mVertices untouched.
    /// </summary>
    readonly Vector2[] mTempVertices = new Vector2[4];  // 临时用的存储模型图形位置的数组;

    public HeadGeometry()
    {
	}
    
    /// <summary>
    /// Must run before any tick or query, because it resolves mArmy from the id. The head offset is
    /// headOffset long in every case.
    /// </summary>
    public void Init(int id, float headOffset)
    {
		mId = id;
		mArmy = ArmyMgr.Instance.Get(mId);
        // Fills mArmyPos first, because the blue-side branch measures the facing direction from
        // it.
        updateArmyTransform();
        if(mArmy.side == Army.Side.Blue)
        {
    		// Projects a point one world unit ahead along the army's facing, which gives its
    		// on-screen facing as a direction from mArmyPos.
    		Vector3 vArmyTarget = mArmy.position + mArmy.rotation * Vector3.forward;
    		Vector3 vArmyTargetScreenPos = HeadController.Instance.GetScreenPosition(vArmyTarget);
    		vArmyTargetScreenPos.z = 0f;
    		mArmyRotation = Quaternion.LookRotation(vArmyTargetScreenPos - mArmyPos);
    		// Blue-side heads sit behind the army, opposite the on-screen facing.
    		mHeadLocalPosition = (mArmyRotation * Vector3.back).normalized * headOffset;
        }
        else
        {
            // For all other sides the head sits straight up in screen y.
            mHeadLocalPosition = (new Vector3(0f , 1f , 0f)) * headOffset;
        }
		updateTransform();
        // Seeds the reported position so the first TickPosition raises no event unless the head
        // actually moves.
        mLastHeadPos = mHeadPos;
    }

	// 当前位置、当前姿态、生成各个模型点在屏幕空间的坐标数组
	void buildVertex(Quaternion rot, Vector2[] vertices, Vector3 headPos, Vector3 armyPos)
	{
		// Example: headPos (100,0), forward (1,0), width 30 at armyPos (0,0) gives (145,22.5),
		// (145,-22.5), (0,-15), (0,15), a trapezoid from the army base to beyond the head.
		Vector3 rotDir = rot * Vector3.forward;
		rotDir.Normalize();
        // Turns the forward direction 90 degrees about the screen z axis to get the sideways axis.
        Vector3 rotDirPerpendicular = Quaternion.Euler(0f, 0f, 90f) * rotDir;
        rotDirPerpendicular.Normalize();
		vertices[0] = headPos + HEAD_WIDTH * rotDir + rotDirPerpendicular * HEAD_WIDTH * 0.5f;
		vertices[1] = headPos + HEAD_WIDTH * rotDir - rotDirPerpendicular * HEAD_WIDTH * 0.5f;
		// Base corners are spread by the army's on-screen width instead of HEAD_WIDTH.
		vertices[2] = armyPos - rotDirPerpendicular * mArmyWidth * 0.5f;
		vertices[3] = armyPos + rotDirPerpendicular * mArmyWidth * 0.5f;
	}

	/// <summary>
	/// The facing is taken from the army to the head, so the outline always points outward along
	/// the current offset.
	/// </summary>
	void updateTransform()
	{
		mHeadPos = mArmyPos + mHeadLocalPosition;
		mRotation = Quaternion.LookRotation(mHeadPos - mArmyPos);
		buildVertex(mRotation, mVertices, mHeadPos, mArmyPos);
	}
    
	/// <summary>
	/// Also sets the on-screen width of the army.
	/// </summary>
	void updateArmyTransform()
	{
		mArmyPos = HeadController.Instance.GetScreenPosition(mArmy.position);
		mArmyPos.z = 0f;
		Vector3 LeftArmyPos = HeadController.Instance.GetScreenPosition(mArmy.position + new Vector3(mArmy.collisionRadius*1.1f, 0, 0));
		// Width is twice the projected x distance of a point 1.1 collision radii to the side, e.g.
		// a 20-pixel shift gives a width of 40.
		mArmyWidth = 2 * (LeftArmyPos.x - mArmyPos.x);
	}


    
    /// <summary>
    /// update pos 同步每帧兵的位置,里面会改变屏幕坐标系下兵的位置,并通知头像
    /// tick move 为头部滑动
    /// tick rotate 为头部旋转
    /// 
    /// rotate 发送了本地坐标系下的数值
    /// move 发送的是本地坐标系下的数值
    /// </summary>
	public void TickPosition(float deltaTime)
	{
		// Retreating armies freeze their head and outline.
		if (mArmy.retreat)
			return;

		updateArmyTransform();
		updateTransform();
        
		// Small moves add up against mLastHeadPos until they exceed 0.1, then a single event fires
		// and the baseline resets.
		if ((mLastHeadPos - mHeadPos).sqrMagnitude > MIN_HEAD_MOVE_DIST * MIN_HEAD_MOVE_DIST)
		{
			if (BattleEvent.OnHeadScreenPositionChanged != null)
				BattleEvent.OnHeadScreenPositionChanged(mId, mHeadPos);
			mLastHeadPos = mHeadPos;
		}
	}
    
    /// <summary>
    /// Same point as HeadPos, narrowed to a Vector2, so z is dropped.
    /// </summary>
    public Vector2 HeadPosition
    {
        get { return mHeadPos; }
    }

	/// <summary>
	/// Turns the current facing by angle degrees about z, places a head offset units along the
	/// result, and reports whether that pose's outline would cross collider's outline. The
	/// candidate offset and screen position are returned whether or not it collides.
	/// </summary>
	public bool Collide(HeadGeometry collider, float angle, float offset, out Vector3 headLocalPosition, out Vector3 headPos)
	{
		Quaternion rot = Quaternion.LookRotation(Quaternion.Euler(0f, 0f, angle) * (mRotation * Vector3.forward));
		headLocalPosition = rot * Vector3.forward * offset;
		headPos = mArmyPos + headLocalPosition;
		// Fills mTempVertices, so this instance's own outline stays as it was.
		buildVertex(rot, mTempVertices, headPos, mArmyPos);
		// Only three edges are tested: the head tip (0-1) and the two sides (1-2, 3-0).
		if (PolygonFuncs.IsSegmentCrossPolygon(mTempVertices[0], mTempVertices[1], collider.mVertices))
			return true;
		if (PolygonFuncs.IsSegmentCrossPolygon(mTempVertices[1], mTempVertices[2], collider.mVertices))
			return true;
		if (PolygonFuncs.IsSegmentCrossPolygon(mTempVertices[3], mTempVertices[0], collider.mVertices))
			return true;
		return false;
	}

	/// <summary>
	/// Targets within 0.1 of the current offset are ignored, so a head that is already moving keeps
	/// its old target.
	/// </summary>
	public void Move(Vector3 dest)
	{
		// Compares against the local offset, so dest must be an offset from the army, not a screen
		// position.
		if ((dest - mHeadLocalPosition).sqrMagnitude < MIN_HEAD_MOVE_DIST * MIN_HEAD_MOVE_DIST)
			return;
		mDest = dest;
		mIsHeadMoving = true;
	}
    
	public void TickMove(float deltaTime)
	{
		if (mArmy.retreat)
			return;

		if (!mIsHeadMoving)
			return;
        
		// Example: at 100 units/s and deltaTime 0.02 the step is 2. With 1.5 left it snaps to
		// mDest and stops moving.
		float moveDist = mSpeed * deltaTime;
		Vector3 distVec = mDest - mHeadLocalPosition;
		float dist = distVec.magnitude;
		if (moveDist > dist)
		{
			mHeadLocalPosition = mDest;
			mIsHeadMoving = false;
		}
		else
		{
			Vector3 dir = distVec.normalized;
			mHeadLocalPosition += dir * moveDist;
		}
	}

	public void Rotate(float angle, float offset)
	{
		// Same rotation as Collide, so a pose that Collide accepts can be requested with the same
		// angle and offset.
		Quaternion rot = Quaternion.LookRotation(Quaternion.Euler(0f, 0f, angle) * (mRotation * Vector3.forward));
		Vector3 headLocalPosition = rot * Vector3.forward * offset;
		// Rotation is carried out as a straight slide toward the rotated offset through TickMove,
		// not as an arc.
		Move(headLocalPosition);
	}
    
	public Vector3 HeadPos { get { return mHeadPos; } }
    public Vector3 ArmyPos { get { return mArmyPos; } }
	public int ID { get { return mId; } }

    /// <summary>
    /// Exposes the live array, not a copy.
    /// </summary>
    public Vector2[] vertices { get { return mVertices; } }
}
