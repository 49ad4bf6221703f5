/*
 * Walks a character over a sphere of radius 300 centred at the origin. getTarget picks a random
 * point in MoveRect's XZ area and starts the walk animation. tickMove steps toward that point at
 * SPEED units per second, then lifts the character onto the sphere and faces it along the surface.
 * On arrival, drink sets mDrinking, which pauses Update's movement. After the clip length plus 0.5
 * to 1 seconds it picks the next target.
 */
using UnityEngine;
using System.Collections;

public class DrunkardController : MonoBehaviour 
{
	private const float SPEED = 3.0f;
	private const float RADIUS_2 = 300f * 300f; //ball radius 300
	
	private Vector3 mInitPos;
	public Rect MoveRect;
	private Vector3 mTarget;
	private bool mDrinking;
	
	void Start () 
	{
		mInitPos = gameObject.transform.position;
		Random.seed = System.DateTime.Now.Second;
		getTarget();
	}
	
	void Update () 
	{
		if (!mDrinking)
		{
			tickMove(Time.deltaTime);
		}
	}
	
	void updateRotation(Vector3 dir)
	{
		Vector3 pos = transform.position;
		Vector3 up = pos - Vector3.zero;
		up.Normalize();
		dir.Normalize();
		// The two cross products remove the part of dir along up, so the facing stays tangent to
		// the sphere.
		Vector3 side = Vector3.Cross(dir, up);
		dir = Vector3.Cross(up, side);
		transform.rotation = Quaternion.LookRotation(dir, up);
	}
	
	void getTarget()
	{
		mDrinking = false;
		mTarget = new Vector3(Random.Range(MoveRect.xMin, MoveRect.xMax), 0.0f, Random.Range(MoveRect.yMin, MoveRect.yMax));
		playWalk();
	}
	
	void updateHeight() 
	{
		Vector3 pos = transform.position;
		// y = sqrt(R² − x² − z²) + 0.15. For example, x=180 and z=0 gives sqrt(90000 − 32400) =
		// 240, so y = 240.15.
		pos.y = Mathf.Sqrt(RADIUS_2 - pos.x*pos.x - pos.z*pos.z) + 0.15f;
		transform.position = pos; 
	}
	
	void tickMove(float deltaTime)
	{
		Vector3 pos = transform.position;
		// Flattening to y=0 measures distance in the XZ plane, where mTarget lies.
		pos.y = 0;
		Vector3 offset = mTarget - pos;
		float len = offset.magnitude;
		Vector3 dir = offset.normalized;
		
		float dist = SPEED * deltaTime;
		if (len > dist)
		{
			pos += dist*dir;
		}
		else
		{
			pos = mTarget;
			StartCoroutine(drink());
		}
		transform.position = pos;
		updateHeight();
		updateRotation(dir);
	}
	
	IEnumerator drink()
	{
		mDrinking = true;
		playDrink();
		yield return new WaitForSeconds(gameObject.animation.GetClip("drink").length + Random.Range(0.5f, 1.0f));
		getTarget();
	}
	
	void playWalk()
	{
		gameObject.animation.Play("walk");
	}
	
	void playDrink()
	{
		gameObject.animation.Play("drink");
	}
}
