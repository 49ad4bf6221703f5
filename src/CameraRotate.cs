using UnityEngine;

public class CameraRotate : MonoBehaviour
{
	public float minRotateX = -13.0f;
	public float maxRotateX = 5.0f;
	public float minRotateZ = -9.0f;
	public float maxRotateZ = 6.0f;
	private const float MAX_MOMENTUM = 30.0f;
	private const float MOVE_SCALE = 0.03f;
	private const float LIMIT_SCALE = 1.5f;
	private const float MAX_DELTA_TIME = 0.5f;
	private const float MIN_DELTA_TIME = 0.05f;
	private const float SCALE_OUT_BOUNDS = 0.5f;
	
	private bool mPressed = false;
	private bool mLock = false;
	private Vector2 mMomentum = Vector2.zero;
	private bool mFirstDrag = true;
	private GameObject mDoll;
	
	private float mSemiSpanX;
	private float mSemiSpanZ;
	private float mCenterX;
	private float mCenterZ;
	
	private float mPressTime;
	private float mDeltaTime;
	
	void Start ()
	{
		mLock = false;
		
		//in case this script loads before free camera, disable it permenantly
		GameObject camera = GameObject.Find("Main Camera");
		// Only this script should rotate the main camera, since LateUpdate overwrites its rotation
		// every frame.
		camera.GetComponent<FreeCameraCtrl>().enabled = false;
		
		mPressed = false;
		
		GameObject terrain = GameObject.Find("m_sphere_collider");
		UIEventListener.Get(terrain).onPress = OnPressTerrain;
		UIEventListener.Get(terrain).onDrag = OnDragTerrain;
		
		mDoll = GameObject.Find("doll");
		if (!mDoll)
		{
			//Attach an empty game object as a child of the terrain which rotates as camera input
			//so that our camera do not need to handle gesture input anymore, it only need to mimic
			//the rotation the doll to make spherical rotation effect
			//当mDoll发生偏转的时候，会通过gameObject.transform.localRotation产生一个和mDoll相同的旋转量
			//从而产生镜头围绕{0.0,0.0,0.0}点旋转的效果。这里的gameObeject就是“Main Camera”
			mDoll = new GameObject("doll");
			mDoll.transform.parent = terrain.transform;
			mDoll.transform.localRotation = Quaternion.identity;
			mDoll.transform.localScale = Vector3.one;
			
			//Init the doll's position so that camera faces the bottom right sector as original
			Vector3 euler = gameObject.transform.localRotation.eulerAngles;
			//将欧拉角转换为-180~180度之间
			if (euler.x>180f) euler.x-=360f;
			// Wrapping to -180..180 lets the min/max limit checks work, so 350 becomes -10.
			if (euler.x<-180f) euler.x+=360f;
			if (euler.z>180f) euler.z-=360f;
			if (euler.z<-180f) euler.z+=360f;
			
			// The doll's localPosition holds Euler angles rather than a place, so SpringPosition
			// can animate the rotation.
			mDoll.transform.localPosition = euler;
		}
		
		//So far rotation in X range [-13.0, 5.0] and Z range [-9.0, 6.0] is valid
		//mCenterX is Middle Ratation in X coordinates
		//mSemiSpanX is the Half Angle in X coordinates
		
		mSemiSpanX = (maxRotateX - minRotateX) * 0.5f;
		// With the defaults, X has centre -4 and half span 9, and Z has centre -1.5 and half span
		// 7.5.
		mSemiSpanZ = (maxRotateZ - minRotateZ) * 0.5f;
		
		mCenterX = 0.5f * (minRotateX + maxRotateX);
		mCenterZ = 0.5f * (minRotateZ + maxRotateZ);
	}

	void OnPressTerrain (GameObject go, bool isPress)
	{
		// While locked, presses are ignored entirely, so mPressed keeps its last value.
		if (mLock) return;

		mPressed = isPress;

		if (isPress)
		{
			mFirstDrag = true;
			mPressTime = Time.time;
			mMomentum = Vector3.zero;
			// A spring still running from dock or SetTarget would fight the new drag.
			disableSpring();
		}
		else
		{
			// Press length is kept in [0.05, 0.5] s and later scales the coast. 0.05 keeps 90% of
			// it and 0.5 keeps none.
			mDeltaTime = Time.time - mPressTime;
			if (mDeltaTime > MAX_DELTA_TIME)
			{
				mDeltaTime = MAX_DELTA_TIME;
			}

			if (mDeltaTime < MIN_DELTA_TIME)
			{
				mDeltaTime = MIN_DELTA_TIME;
			}
		}
	}
	
	void OnDragTerrain (GameObject go, Vector2 delta)
	{
		if (mLock) return;

		float deltaTime = Time.time - mPressTime;
		
		//When finger merely stretch on the screen, we don't know whether it is long press or drag
		//We wait until delta is not zero, which means the finger is REALLY dragging, then say yes,
		//let current object grab the touch event. Note, the following code is not executed in the first drag event.
		UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;

		if (mFirstDrag)
		{
			mFirstDrag = false;
			// The first drag event only sets the click notification and moves nothing.
			return;
		}

		move(delta*MOVE_SCALE);
		
		// This equals mMomentum + 0.67 * delta.
		mMomentum = Vector2.Lerp(mMomentum, mMomentum + delta, 0.67f);
		
		//Clamp the velocity  to MAX_MOMENTUM, -MAX_MOMENTUM
		clamp(ref mMomentum.x, -MAX_MOMENTUM, MAX_MOMENTUM);
		clamp(ref mMomentum.y, -MAX_MOMENTUM, MAX_MOMENTUM);

		//Calculate velocity magnitude
		float velocity = mMomentum.magnitude;
		
		//If the magnitude is greater than MAX_MOMENTUM, we scale the momentum down to MAX_MOMENTUM
		if (velocity > MAX_MOMENTUM)
		{
			// Per-axis clamping still allows a length of about 42.4 (30 * sqrt 2), so the vector
			// is rescaled to length 30.
			mMomentum.x = (MAX_MOMENTUM/velocity)*mMomentum.x;
			mMomentum.y = (MAX_MOMENTUM/velocity)*mMomentum.y;
		}
	}
	
	//If the valid rotation scope should bounded by a rect, we can use this method to judge
	bool isInBounds()
	{
		Vector3 euler = mDoll.transform.localPosition;
		if (euler.x < minRotateX || euler.x > maxRotateX) return false;
		if (euler.z < minRotateZ || euler.z > maxRotateZ) return false;
		return true;
	}
	
	//Use offset to move this camera
	void move(Vector2 delta)
	{
		if (!isInBounds())
		{
			// Dragging outside the soft bounds moves at half speed to give a feel of resistance.
			delta *= 0.5f;
		}
		
		Vector3 euler = mDoll.transform.localPosition;
		// Vertical drag turns about X, and horizontal drag turns about Z in the opposite sense.
		euler.x = euler.x + delta.y;
		euler.z = euler.z - delta.x;
		
		// Hard limits are 1.5 half spans around the centre, which with the defaults gives X in
		// [-17.5, 9.5] and Z in [-12.75, 9.75].
		if (euler.x < mCenterX - LIMIT_SCALE*mSemiSpanX)
			euler.x = mCenterX - LIMIT_SCALE*mSemiSpanX;
		
		if (euler.z < mCenterZ - LIMIT_SCALE*mSemiSpanZ)
			euler.z = mCenterZ - LIMIT_SCALE*mSemiSpanZ;
		
		if (euler.x > mCenterX + LIMIT_SCALE*mSemiSpanX)
			euler.x = mCenterX + LIMIT_SCALE*mSemiSpanX;
		
		if (euler.z > mCenterZ + LIMIT_SCALE*mSemiSpanZ)
			euler.z = mCenterZ + LIMIT_SCALE*mSemiSpanZ;
		
		mDoll.transform.localPosition = euler;
	}

	void disableSpring()
	{
        SpringPosition sp = mDoll.GetComponent<SpringPosition>();
		if (sp != null) 
		{
			sp.enabled = false;
		}
	}

	//Move back by a fast SpringPosition when out of bounds, otherwise settle at that rotation by a slow SpringPosition
	void dock()
	{
		Vector3 position = mDoll.transform.localPosition;
		// When in bounds the goal is the current angle, so the spring only holds it there.
		Vector3 goalPosition = position;
		
		if (!isInBounds())
		{
			clamp(ref goalPosition.x, minRotateX, maxRotateX);
			clamp(ref goalPosition.z, minRotateZ, maxRotateZ);
			SpringPosition.Begin(mDoll, goalPosition, 5.0f);
		}
		else
		{
			//Put a spring on the mDoll can gradually decrease the amplitude and make dampening
			SpringPosition.Begin(mDoll, goalPosition, 2.0f);
		}
	}

	void Update ()
	{
		if (Mathf.Abs(mMomentum.x)>0.1f||Mathf.Abs(mMomentum.y)>0.1f)
		{
			//The higher the strength parameter of NGUIMath.SpringDampen is, the thicker the medium is
			Vector3 delta = (Vector3) NGUIMath.SpringDampen(ref mMomentum, 0.01f, RealTime.deltaTime);

			if (!mPressed)
			{
				// Coasting only happens after release, scaled down by how long the press lasted.
				move(delta*MOVE_SCALE*(MAX_DELTA_TIME-mDeltaTime)/MAX_DELTA_TIME);
				
				if (!isInBounds())
				{
					dock();
					// Strong extra damping stops the coast quickly once it leaves the bounds.
					NGUIMath.SpringDampen(ref mMomentum, 15.0f, RealTime.deltaTime);
				}
			}
		}
		else
		{
			// Small momentum is zeroed so damping stops running every frame.
			mMomentum = Vector2.zero;
		}
	}
	
	//Apply the rotation change of mDoll record to mCamera
	void LateUpdate ()
	{
		// Runs after Update and the spring so the camera shows this frame's angles.
		gameObject.transform.localRotation = Quaternion.Euler(mDoll.transform.localPosition);
	}
	
	void clamp<T>(ref T val, T min, T max) where T:System.IComparable
	{
		if (val.CompareTo(min) < 0) val = min;
		// If min exceeds max, max wins because it is checked last.
		if (val.CompareTo(max) > 0) val = max;
	}
	
	public void SetTarget(Vector3 targetEuler)
	{
		//We dont let doll flip around Y axis, since it cannot work properly for spherical map
		targetEuler.y = gameObject.transform.localRotation.eulerAngles.y;
		mMomentum = Vector2.zero;
		SpringPosition.Begin(mDoll, targetEuler, 10);
		// Drag input stays ignored until UnlockRotate is called.
		LockRotate();
	}
	
	public void LockRotate()
	{
		mLock = true;
	}
	
	public void UnlockRotate()
	{
		mLock = false;
	}
}
