/*
 * Fades this object's mesh vertex colours from StartColor to EndColor over Duration seconds,
 * beginning StartTime seconds after each enable. OnEnable resets the clock and paints white, and
 * Update lerps and writes every vertex. Once the colour stops changing, the component can remove
 * itself.
 */
using UnityEngine;

public class MeshColorAnimation : MonoBehaviour {
    Mesh mMesh = null;
    public Color StartColor = Color.white;
    public Color EndColor = Color.white;
    public float Duration = 1.0f;
    public float StartTime = 3.0f;
    public bool AutoDestroy = true;
    float mStartTime = 0f;
    Color32[] colors = null;

	// Use this for initialization
	void Start () {
        MeshFilter pMeshFilter = gameObject.GetComponent<MeshFilter>();
        if (!pMeshFilter)
            return;

        mMesh = pMeshFilter.mesh;
        colors = new Color32[mMesh.vertices.Length];
	}

    Color mLastColor;

    // Update is called once per frame
	void Update () {
        // With StartTime 3 and Duration 1, t is 0.5 at 3.5 s after enabling, which gives the
        // midpoint colour.
        float t = Time.time - mStartTime - StartTime;
        if (t < 0f)
            return;

        if (t > Duration)
            t = Duration;

        Color color = Color.Lerp(StartColor, EndColor, t / Duration);
        // After t is clamped, the lerp repeats the same colour, which marks the end of the fade.
        if (color == mLastColor)
        {
            if (AutoDestroy)
            {
                NGUITools.Destroy(this);
            }
            return; // no change
        }

        setColor(color);
        mLastColor = color;
	}

    void setColor(Color color)
    {
        if (!mMesh)
            return;

        if (colors == null)
            return;

        for (int i = 0; i < colors.Length; ++i)
            colors[i] = color;

        mMesh.colors32 = colors;
    }

    void OnEnable()
    {
        mStartTime = Time.time;
        setColor(Color.white);
    }

    void OnDisable()
    {
    }
}
