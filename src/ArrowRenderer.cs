/*
 * Draws every flying arrow as one quad inside a single shared mesh, reusing a fixed pool of slots.
 * Init sizes the vertex, uv and triangle buffers for a given arrow count and marks every slot
 * free. AddArrow claims a free slot and sets its colour uv and a ballistic velocity. Tick,
 * throttled to 0.05 s steps, moves each arrow, redraws its quad to face the camera, frees it once
 * it falls below height 1, then re-uploads the whole mesh. Release drops all state and the object,
 * so Init must run again before use.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArrowRenderer : Singleton<ArrowRenderer>
{
    private const int TRIANGLE_PER_ARROW = 2;

    private const int VERTICES_PER_ARROW = 4;

    private const float VER_INIT_SPEED = 5f;

    private const float GRAVITY = 40f;

    private const float ARROW_LENGTH = 4f;

    private const float ARROW_RADIUS = 0.5f;

    private const float FLY_DURATION = 0.4f;

    private const float TICK_DURATION = 0.05f;

    public enum ArrowColor
    {
        Blue,
        Red,
    }

    /// <summary>
    /// Live arrows are keyed by slot index; after Init a slot is either in this map or in
    /// mSetUnusedArrow, never both.
    /// </summary>
    private readonly Dictionary<int, ArrowInfo> mDicArrowInfo = new Dictionary<int, ArrowInfo>();

    private readonly HashSet<int> mSetUnusedArrow = new HashSet<int>();

    private int[] triangles;

    private Vector3[] vertices;

	private Vector2[] uv;

    private Mesh mMesh;

    private GameObject gameObject;

    private float mLastTickTime = 0.0f;

	private Camera mCamera;

    private bool mPause = false;

	public void Init(int size)
	{
        gameObject = new GameObject("ArrowRenderer");
        gameObject.transform.position = Vector3.zero;
        gameObject.transform.rotation = Quaternion.identity;
        mMesh = gameObject.AddComponent<MeshFilter>().mesh;
        MeshRenderer renderer = gameObject.AddComponent<MeshRenderer>();
		renderer.material = Resources.Load("Materials/arrow") as Material;
		
		// Needs a scene object named "Main Camera"; quads are turned to face its forward axis.
		mCamera = GameObject.Find("Main Camera").camera;

        // Each slot gets two triangles, 0-1-2 and 0-2-3 over its four vertices, forming a quad;
        // all-zero vertices leave unused slots as invisible degenerate triangles.
        triangles = new int[TRIANGLE_PER_ARROW * size * 3];
        vertices = new Vector3[VERTICES_PER_ARROW * size];
        uv = new Vector2[VERTICES_PER_ARROW * size];
        for (int i = 0; i < size; i++)
        {
            for (int j = 0; j < VERTICES_PER_ARROW; j++)
            {
                vertices[i * VERTICES_PER_ARROW + j] = Vector3.zero;
            }
            triangles[i * TRIANGLE_PER_ARROW * 3] = i * VERTICES_PER_ARROW;
            triangles[i * TRIANGLE_PER_ARROW * 3 + 1] = i * VERTICES_PER_ARROW + 1;
            triangles[i * TRIANGLE_PER_ARROW * 3 + 2] = i * VERTICES_PER_ARROW + 2;

            triangles[i * TRIANGLE_PER_ARROW * 3 + 3] = i * VERTICES_PER_ARROW;
            triangles[i * TRIANGLE_PER_ARROW * 3 + 4] = i * VERTICES_PER_ARROW + 2;
            triangles[i * TRIANGLE_PER_ARROW * 3 + 5] = i * VERTICES_PER_ARROW + 3;

            mSetUnusedArrow.Add(i);
        }
        mLastTickTime = Time.time;
    }

    /// <summary>
    /// Red maps the quad to the left half of the texture (u 0 to 0.5), blue to the right half.
    /// </summary>
    private void setuv(int idx, ArrowColor clr)
	{
        if( clr == ArrowColor.Red)
        {
		    // red
		    uv[idx * VERTICES_PER_ARROW].Set(0,0);
		    uv[idx * VERTICES_PER_ARROW + 1].Set(0.5f,0);
		    uv[idx * VERTICES_PER_ARROW + 2].Set(0.5f,1.0f);
		    uv[idx * VERTICES_PER_ARROW + 3].Set(0,1.0f);
        }
		else if( clr == ArrowColor.Blue )
        {
		    // blue
		    uv[idx * VERTICES_PER_ARROW].Set(0.5f,0);
		    uv[idx * VERTICES_PER_ARROW + 1].Set(1.0f,0);
		    uv[idx * VERTICES_PER_ARROW + 2].Set(1.0f,1.0f);
		    uv[idx * VERTICES_PER_ARROW + 3].Set(0.5f,1.0f);
        }
	}

    public void Release()
    {
        mLastTickTime = 0.0f;
        mDicArrowInfo.Clear();
        mSetUnusedArrow.Clear();
        // The buffers are kept, but with no free slots AddArrow returns at once until Init runs
        // again.
        GameObject.Destroy(gameObject);
        gameObject = null;
    }

    public void AddArrow(Vector3 position, Vector3 target, ArrowColor clr)
    {
        // When the pool is full the arrow is dropped without any error.
        int idx = getUnusedArrow();
        if (idx == -1)
        {
            return;
        }
        mSetUnusedArrow.Remove(idx);

        ArrowInfo info = new ArrowInfo();
        mDicArrowInfo[idx] = info;
        info.position = position;

        // Height is ignored, so the horizontal speed covers the ground distance in FLY_DURATION: a
        // target 20 units away gives 20 / 0.4 = 50 units/s, plus 5 units/s upward. A target at the
        // same x and z gives a purely vertical shot.
        Vector3 dir = target - position;
        dir.y = 0.0f;
        Vector3 herizontalDir = dir.normalized;
        float velocity = dir.magnitude / FLY_DURATION;
        info.velocity = herizontalDir * velocity + Vector3.up * VER_INIT_SPEED;

        setuv(idx, clr);
    }

    public void Pause(bool pause)
    {
        mPause = pause;
    }

    private int getUnusedArrow()
    {
        // Returns whichever index the set enumerates first, or -1 when none is free.
        foreach (int index in mSetUnusedArrow)
        {
            return index;
        }
        return -1;
    }

    public void Tick()
    {
        if (mPause)
        {
            // Resetting the clock while paused keeps the first step after unpausing from covering
            // the whole paused time.
            mLastTickTime = Time.time;
            return;
        }

        float currentTime = Time.time;
        float deltaTime = currentTime - mLastTickTime;
        // Calls less than 0.05 s apart do nothing, and the elapsed time carries into the next
        // step.
        if (deltaTime < TICK_DURATION)
        {
            return;
        }

        update(deltaTime);
        mLastTickTime = currentTime;
    }

    private void update(float deltaTime)
    {
        // Retired slots are gathered first because removing from the dictionary while enumerating
        // it would throw.
        HashSet<int> setIndex = new HashSet<int>();
        foreach (KeyValuePair<int, ArrowInfo> pair in mDicArrowInfo)
        {
            int idx = pair.Key;
            ArrowInfo info = pair.Value;
            info.position += deltaTime * info.velocity;
            // Position advances with the old velocity and gravity is applied afterwards, so
            // gravity only affects the next step.
            if (info.position.y < 1.0f)
            {
                setIndex.Add(idx);
            }
            else
            {
                fillArrowVertices(idx, info.position, info.velocity.normalized);
                info.velocity.y -= GRAVITY * deltaTime;
            }
        }

        foreach (int idx in setIndex)
        {
            for (int i = 0; i < VERTICES_PER_ARROW; i++)
            {
                // Zeroing the four vertices hides the quad before the slot returns to the pool.
                vertices[idx * VERTICES_PER_ARROW + i] = Vector3.zero;
            }
            mDicArrowInfo.Remove(idx);
            mSetUnusedArrow.Add(idx);
        }

        // The full buffers, including unused slots, are uploaded on every step.
        mMesh.vertices = vertices;
		mMesh.uv = uv;
        mMesh.triangles = triangles;
        mMesh.RecalculateBounds();
    }

    /// <summary>
    /// Builds a quad ARROW_LENGTH (4) long along dir and centred on pos, and 2 × ARROW_RADIUS (1)
    /// wide along camera-forward × dir, so its flat side faces the camera. If dir is parallel to
    /// the camera's forward axis, the cross product is zero and the quad collapses to a line.
    /// </summary>
    private void fillArrowVertices(int idx, Vector3 pos, Vector3 dir)
    {
        
        Vector3 front = pos - ARROW_LENGTH / 2 * dir;
        Vector3 back = pos + ARROW_LENGTH / 2 * dir;
		
		Vector3 normal = mCamera.transform.rotation * Vector3.forward;
		Vector3 tangent = Vector3.Cross(normal, dir);
		tangent.Normalize();
        vertices[idx * VERTICES_PER_ARROW] = front - tangent * ARROW_RADIUS;
        vertices[idx * VERTICES_PER_ARROW + 1] = front + tangent * ARROW_RADIUS;
        vertices[idx * VERTICES_PER_ARROW + 2] = back + tangent * ARROW_RADIUS;
        vertices[idx * VERTICES_PER_ARROW + 3] = back - tangent * ARROW_RADIUS;
    }
}

/// <summary>
/// This is a class rather than a struct, so update can change position and velocity through the
/// dictionary's value.
/// </summary>
public sealed class ArrowInfo
{
    public Vector3 position;

    public Vector3 velocity;
}
