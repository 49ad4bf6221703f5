/*
 * Draws direction triangles for armies into one transparent, vertex-coloured mesh of 40 triangles.
 * Slot id holds an army's path line, pointing from the army to its target army (red) or to its
 * destination (the BLUE_ colours). Slot id + 20 holds a point line from a banner position back to
 * the army. Banner positions arrive through the OnHeadRealScreenPositionChanged event, which Init
 * subscribes and Clear unsubscribes, and are projected onto the y = 0 ground plane. Add, Remove
 * and the point-line calls only change the tracked sets and vertices; Tick recomputes the tracked
 * lines and uploads the mesh.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpearPathRenderer : Singleton<SpearPathRenderer>
{
    private const float TICK_DURATION = 0.05f;

    private const float HALF_WIDTH = 1f;

    /// <summary>
    /// The 40 triangles split into ids 0–19 for path lines and 20–39 for point lines, so army ids
    /// must stay within 0–19. Larger ids overlap the point range or run past the arrays.
    /// </summary>
    private const int SIZE = 40;

    private const int POINT_OFFSET = 20;

    private const float HALF_POINT_WIDTH = 0.6f;

    private readonly HashSet<int> mSetArmyIds = new HashSet<int>();

    private readonly HashSet<int> mSetPointArmyIds = new HashSet<int>();

    private readonly Dictionary<int, Vector3> mDicBannerPosition = new Dictionary<int, Vector3>();

    /// <summary>
    /// Colours are RGBA; the start colour sits at the triangle's base and the slightly more
    /// transparent end colour at its tip.
    /// </summary>
    private Color RED_START = new Color(1f, 0f, 0f, 0.5f);

    private Color RED_END = new Color(1f, 0f, 0f, 0.4f);

    private Color BLUE_START = new Color(0f, 1f, 0f, 0.5f);

    private Color BLUE_END = new Color(0f, 1f, 0f, 0.4f);

    private Color POINT_START = new Color(0f, 0f, 1f, 0.5f);

    private Color POINT_END = new Color(0f, 0f, 1f, 0.4f);

    private int[] triangles;

    private Vector3[] vertices;

    private Color32[] colors;

    private Mesh mMesh;

    private GameObject gameObject;

    private float mLastTickTime = 0.0f;

    private bool mPause = false;

    public void Init()
    {
        mShowPointLine = true;
        BattleEvent.OnHeadRealScreenPositionChanged += OnHeadRealScreenPositionChanged;
        mSetArmyIds.Clear();
        gameObject = new GameObject("SpearPathRenderer");
        gameObject.transform.position = Vector3.zero;
        gameObject.transform.rotation = Quaternion.identity;
        mMesh = gameObject.AddComponent<MeshFilter>().mesh;
        MeshRenderer renderer = gameObject.AddComponent<MeshRenderer>();
        renderer.material = new Material(Shader.Find("Custom/VertexColorTransparent"));

        vertices = new Vector3[SIZE * 3];
        // Each triangle is wound 0, 2, 1 over its own three vertices.
        triangles = new int[SIZE * 3];
        colors = new Color32[vertices.Length];
        for (int i = 0; i < SIZE; i++)
        {
            triangles[i * 3] = i * 3;
            triangles[i * 3 + 1] = i * 3 + 2;
            triangles[i * 3 + 2] = i * 3 + 1;

            vertices[i * 3] = Vector3.zero;
            vertices[i * 3 + 1] = Vector3.zero;
            vertices[i * 3 + 2] = Vector3.zero;
        }
    }

    public void Pause(bool pause)
    {
        mPause = pause;
    }

    public void Tick()
    {
        // Each tracked army's triangle is rebuilt from its current position on every call, with no
        // time throttle.
        foreach (int id in mSetArmyIds)
        {
            update(id);
        }

        if (mShowPointLine)
        {
            foreach (int id in mSetPointArmyIds)
            {
                updatePointLine(id);
            }
        }
        mMesh.vertices = vertices;
        mMesh.colors32 = colors;
        mMesh.triangles = triangles;
        mMesh.RecalculateBounds();
    }
    
    private void update(int id)
    {
        Army army = ArmyMgr.Instance.Get(id);
        if (army == null)
        {
            return;
        }

        // A missing or retreating army returns early, leaving its last written triangle in place.
        if (army.retreat)
        {
            return;
        }

        // The line is lifted 0.05 units above both the army and its end point.
        Vector3 position = army.position + new Vector3(0, TICK_DURATION, 0);
        bool isRedLine = army.TargetArmy != null;
        Vector3 destination = isRedLine ? army.TargetArmy.position + new Vector3(0, TICK_DURATION, 0) : army.Destination + new Vector3(0, TICK_DURATION, 0);

        Vector3 dir = destination - position;
        dir.Normalize();

        // This rotation turns the direction 90° about the y axis, giving the base's sideways axis.
        // Example: army at the origin, destination (0, 0, 10): dir (0, 0, 1) becomes (1, 0, 0), so
        // the base runs from (-1, 0.05, 0) to (1, 0.05, 0) and the tip is (0, 0.05, 10).
        dir = Quaternion.LookRotation(Vector3.right) * dir;

        vertices[id * 3] = position - dir * HALF_WIDTH;
        vertices[id * 3 + 1] = position + dir * HALF_WIDTH;
        vertices[id * 3 + 2] = destination;
        colors[id * 3] = isRedLine ? RED_START : BLUE_START;
        colors[id * 3 + 1] = isRedLine ? RED_START : BLUE_START;
        colors[id * 3 + 2] = isRedLine ? RED_END : BLUE_END;
    }

    private void updatePointLine(int id)
    {
        Army army = ArmyMgr.Instance.Get(id);
        if (army == null)
        {
            return;
        }
        if (army.retreat)
        {
            return;
        }
        // Nothing is drawn until the event has reported a banner position for this id.
        if (!mDicBannerPosition.ContainsKey(id))
        {
            return;
        }

        Vector3 position = army.position + new Vector3(0, TICK_DURATION, 0);
        Vector3 destination = mDicBannerPosition[id];

        // The direction is reversed here, so the 1.2-wide base sits at the banner and the tip at
        // the army.
        Vector3 dir = position - destination;
        dir.Normalize();

        dir = Quaternion.LookRotation(Vector3.right) * dir;

        vertices[(id + POINT_OFFSET) * 3] =  destination - dir * HALF_POINT_WIDTH;
        vertices[(id + POINT_OFFSET) * 3 + 1] =  destination + dir * HALF_POINT_WIDTH;
        vertices[(id + POINT_OFFSET) * 3 + 2] = position;
        colors[(id + POINT_OFFSET) * 3] = POINT_START;
        colors[(id + POINT_OFFSET) * 3 + 1] = POINT_START;
        colors[(id + POINT_OFFSET) * 3 + 2] = POINT_END;
    }

    private Vector3 getWorldPos(Vector3 screenPos)
    {
        // The incoming point is taken as a world position under the UI camera and turned into
        // screen pixels, which are then cast as a ray from the battlefield camera.
        screenPos = ViewManager.GetInstance().uiCamera.camera.WorldToScreenPoint(screenPos);
        Ray ray = Singleton<BattleFieldCamera>.Instance.MainCamera.ScreenPointToRay(screenPos);
        Vector3 hitPos = Vector3.zero;
        // The points (1,0,0), (0,0,1) and (-1,0,0) define the y = 0 plane. A ray that is parallel
        // to it or points away from it leaves the result at Vector3.zero.
        Plane xzPlane = new Plane(Vector3.right, Vector3.forward, Vector3.left);
        float enter;
        if (xzPlane.Raycast(ray, out enter))
        {
            hitPos = ray.origin + ray.direction * enter;
            return hitPos;
        }
        return hitPos;
    }

    public void Remove(int id)
    {
        mSetArmyIds.Remove(id);
        // Zeroed vertices reach the mesh on the next Tick.
        vertices[id * 3] = Vector3.zero;
        vertices[id * 3 + 1] = Vector3.zero;
        vertices[id * 3 + 2] = Vector3.zero;
    }

    public void Add(int id)
    {
        mSetArmyIds.Add(id);
    }

    public void AddPointLine(int id)
    {
        mSetPointArmyIds.Add(id);
    }

    public void RemovePointLine(int id)
    {
        mSetPointArmyIds.Remove(id);
        mDicBannerPosition.Remove(id);
        vertices[(id + POINT_OFFSET) * 3] = Vector3.zero;
        vertices[(id + POINT_OFFSET) * 3 + 1] = Vector3.zero;
        vertices[(id + POINT_OFFSET) * 3 + 2] = Vector3.zero;
    }

    public void Clear()
    {
        // Init and Clear must be paired, since each Init adds one more event subscription.
        BattleEvent.OnHeadRealScreenPositionChanged -= OnHeadRealScreenPositionChanged;
        mPause = false;
        mSetArmyIds.Clear();
        mDicBannerPosition.Clear();
        mSetPointArmyIds.Clear();
        // Clear before any Init has no buffers to reset.
        if (vertices == null)
        {
            return;
        }

        for (int i = 0; i < SIZE; i++)
        {
            vertices[i * 3] = Vector3.zero;
            vertices[i * 3 + 1] = Vector3.zero;
            vertices[i * 3 + 2] = Vector3.zero;
        }
    }

    private void OnHeadRealScreenPositionChanged(int id, Vector3 pos)
    {
        mDicBannerPosition[id] = getWorldPos(pos);
    }

    /// <summary>
    /// Set back to true by Init.
    /// </summary>
    private bool mShowPointLine = true;

    public void HidePointLine()
    {
        mShowPointLine = false;
        // While the lines are hidden, Tick skips these slots, so they stay zeroed until
        // ShowPointLine lets the next Tick redraw them.
        foreach (int id in mSetPointArmyIds)
        {
            vertices[(id + POINT_OFFSET) * 3] = Vector3.zero;
            vertices[(id + POINT_OFFSET) * 3 + 1] = Vector3.zero;
            vertices[(id + POINT_OFFSET) * 3 + 2] = Vector3.zero;
        }
    }

    public void ShowPointLine()
    {
        mShowPointLine = true;
    }
}
