/*
 * Draws ground shadows for many movables as quads in one shared mesh. Init builds a fixed pool of
 * size quad slots and hooks MovaleEvent.OnPositionChanged. AddShadow hands out a slot and
 * RemoveShadow takes it back. Position updates and removals are only queued until Tick writes them
 * into the vertex array and uploads it, so Tick has to be called for shadows to move or vanish.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShadowRenderer : Singleton<ShadowRenderer>
{
    const int TRIANGLE_PER_SHADOW = 2;
    const int VERTICES_PER_SHADOW = 4;

    const float SHADOW_RADIUS = 1.6f;

    int[] triangles;
    Vector3[] vertices;
    Vector2[] uv;

    Mesh mMesh;
    GameObject gameObject;

    /// <summary>
    /// Slot held by each movable that has a shadow; RemoveShadow returns the slot to
    /// mSetUnusedIndex.
    /// </summary>
    readonly Dictionary<IMovable, int> mDicMovableIndex = new Dictionary<IMovable, int>();
    readonly HashSet<int> mSetUnusedIndex = new HashSet<int>();
    /// <summary>
    /// Movables whose quad Tick must rewrite.
    /// </summary>
    readonly HashSet<IMovable> mSetPositionChanged = new HashSet<IMovable>();
    /// <summary>
    /// Freed slots whose quad Tick must collapse to zero size.
    /// </summary>
    readonly HashSet<int> mSetRemoved = new HashSet<int>();
    float mRadius;

    public void Init(int size, float scale)
    {
        MovaleEvent.OnPositionChanged = OnPositionChanged;

        gameObject = new GameObject("ShadowRenderer");
        gameObject.transform.position = Vector3.zero;
        gameObject.transform.rotation = Quaternion.identity;

        mMesh = gameObject.AddComponent<MeshFilter>().mesh;
        gameObject.AddComponent<MeshRenderer>().material = Resources.Load("Materials/shadow") as Material;

        mRadius = SHADOW_RADIUS * scale;

        // Each slot gets six indices for its two triangles, plus four vertices and four UVs. All
        // vertices start at zero, so unused quads have no area.
        triangles = new int[TRIANGLE_PER_SHADOW * size * 3];
        vertices = new Vector3[VERTICES_PER_SHADOW * size];
        uv = new Vector2[VERTICES_PER_SHADOW * size];

        for (int i = 0; i < size; i++)
        {
            for (int j = 0; j < VERTICES_PER_SHADOW; j++)
            {
                vertices[i * VERTICES_PER_SHADOW + j] = Vector3.zero;
            }

            // Vertices 0 to 3 go around the square starting from -x,-z. Triangles 0-2-1 and 0-3-2
            // are clockwise when seen from above, which is the side Unity treats as the front.
            triangles[i * TRIANGLE_PER_SHADOW * 3 + 0] = i * VERTICES_PER_SHADOW + 0;
            triangles[i * TRIANGLE_PER_SHADOW * 3 + 1] = i * VERTICES_PER_SHADOW + 2;
            triangles[i * TRIANGLE_PER_SHADOW * 3 + 2] = i * VERTICES_PER_SHADOW + 1;
            triangles[i * TRIANGLE_PER_SHADOW * 3 + 3] = i * VERTICES_PER_SHADOW + 0;
            triangles[i * TRIANGLE_PER_SHADOW * 3 + 4] = i * VERTICES_PER_SHADOW + 3;
            triangles[i * TRIANGLE_PER_SHADOW * 3 + 5] = i * VERTICES_PER_SHADOW + 2;

            uv[i * VERTICES_PER_SHADOW + 0].Set(0, 0);
            uv[i * VERTICES_PER_SHADOW + 1].Set(1, 0);
            uv[i * VERTICES_PER_SHADOW + 2].Set(1, 1);
            uv[i * VERTICES_PER_SHADOW + 3].Set(0, 1);

            mSetUnusedIndex.Add(i);
        }

    }

    public void Release()
    {
        MovaleEvent.OnPositionChanged = null;
        mDicMovableIndex.Clear();
        mSetUnusedIndex.Clear();
        mSetPositionChanged.Clear();
        mSetRemoved.Clear();

        GameObject.Destroy(gameObject);
        gameObject = null;
    }

    public void AddShadow(IMovable movable)
    {
        int index = getUnusedIndex();
        // When every slot is taken, the movable gets no shadow and no error is raised.
        if (index == -1) return;

        mSetUnusedIndex.Remove(index);
        mDicMovableIndex[movable] = index;
        // Queued so Tick places the new quad even if the movable never reports a move.
        mSetPositionChanged.Add(movable);
    }

    public void RemoveShadow(IMovable movable)
    {
        // Drops any queued move first so Tick can't redraw a removed shadow.
        mSetPositionChanged.Remove(movable);

        if (!mDicMovableIndex.ContainsKey(movable)) return;
        int index = mDicMovableIndex[movable];
        mSetUnusedIndex.Add(index);
        mDicMovableIndex.Remove(movable);
        mSetRemoved.Add(index);
    }

    private int getUnusedIndex()
    {
        // Returns whichever free slot the HashSet enumerates first, or -1 when none is free.
        foreach (int val in mSetUnusedIndex)
        {
            return val;
        }
        return -1;
    }

    public void Tick()
    {
        // Freed slots are cleared before moves are written, so a slot freed and reused in the same
        // frame is zeroed and then filled for its new owner.
        foreach (int index in mSetRemoved)
        {
            for (int j = 0; j < VERTICES_PER_SHADOW; j++)
            {
                vertices[index * VERTICES_PER_SHADOW + j] = Vector3.zero;
            }
        }
        mSetRemoved.Clear();

        foreach (IMovable movable in mSetPositionChanged)
        {
            // Skips movables that report moves but have no slot.
            if (!mDicMovableIndex.ContainsKey(movable)) continue;

            int index = mDicMovableIndex[movable];
            Vector3 pos = movable.position;

            fillShadowVertices(index, pos);
        }
        mSetPositionChanged.Clear();

        // The whole arrays are uploaded on each Tick; RecalculateBounds keeps the mesh from being
        // culled using stale bounds.
        mMesh.vertices = vertices;
        mMesh.uv = uv;
        mMesh.triangles = triangles;
        mMesh.RecalculateBounds();
    }

    private void fillShadowVertices(int idx, Vector3 pos)
    {
        // Builds a square of side 2 * mRadius centred on pos and raised 0.15 above it; with scale
        // 0.5, mRadius is 0.8 and the side is 1.6.
        vertices[idx * VERTICES_PER_SHADOW + 0] = pos + new Vector3(-mRadius, 0.15f, -mRadius);
        vertices[idx * VERTICES_PER_SHADOW + 1] = pos + new Vector3(mRadius, 0.15f, -mRadius);
        vertices[idx * VERTICES_PER_SHADOW + 2] = pos + new Vector3(mRadius, 0.15f, mRadius);
        vertices[idx * VERTICES_PER_SHADOW + 3] = pos + new Vector3(-mRadius, 0.15f, mRadius);
    }

    private void OnPositionChanged(IMovable movable)
    {
        mSetPositionChanged.Add(movable);
    }
}
