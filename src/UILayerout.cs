/*
 * Shifts a set of objects along one axis as the screen's design-space size changes, so they stay
 * spread evenly across the width or height. Each frame it maps the screen to a 960×640 reference
 * scaled along one axis. When that size differs from the last one, it moves every object by its
 * share of the change. Awake runs the same step so the first layout is applied before the first
 * frame.
 */
using UnityEngine;

public sealed class UILayerout : MonoBehaviour
{
    #region Enum

    public enum Style
    {
        Horizontal,
        Vertical
    }

    #endregion

    #region Fields

    private const float DefaultScreenWidh = 960;
    private const float DefaultScreenHeight = 640;

    private const float DefaultRatio = 1.5f;

    public Style style;
    public GameObject[] objects;

    /// <summary>
    /// Starts at the reference size, so the first shift is measured from the 960×640 layout.
    /// </summary>
    private Vector2 mOldSize = new Vector2(DefaultScreenWidh, DefaultScreenHeight);

    #endregion

    #region UnityEvent region
   
    void Awake()
    {
        Update();
    }

    void Update()
    {
        if (objects == null || objects.Length == 0)
        {
            return;
        }
        var screenWidth = Screen.width;
        var screenHeigth = Screen.height;

        Vector2 screenSize;

        screenSize = new Vector2();

        // Screens wider than 3:2 keep the height at 640 and grow the width, e.g. 1920×1080 gives
        // about 1137.8×640; narrower screens keep the width at 960 and grow the height.
        if (screenWidth / (float)screenHeigth > DefaultRatio)
        {
            screenSize.y = DefaultScreenHeight;
            screenSize.x =  screenWidth * DefaultScreenHeight / screenHeigth;
        }
        else
        {
            screenSize.x = DefaultScreenWidh;
            screenSize.y = screenHeigth * DefaultScreenWidh / screenWidth;
        }
        
        if (mOldSize == screenSize)
        {
            return;
        }

        if (style == Style.Horizontal)
        {
            float delta = (screenSize.x - mOldSize.x);
            // Object i moves by delta·(i+1)/(n+1) − delta/2, e.g. a delta of 177.8 over three
            // objects moves them by −44.4, 0 and +44.4, keeping the group centred.
            float offsetX = delta / (objects.Length + 1);
            for (int i = 0; i < objects.Length; ++i)
            {
                Transform tf = objects[i].transform;
                Vector3 pos = tf.localPosition;
                pos.x += offsetX * (i + 1) - delta / 2.0f;
                tf.localPosition = pos;
            }
        }
        else if (style == Style.Vertical)
        {
            float delta = (screenSize.y - mOldSize.y);
            float offsetY = delta / (objects.Length + 1);
            for (int i = 0; i < objects.Length; ++i)
            {
                Transform tf = objects[i].transform;
                Vector3 pos = tf.localPosition;
                pos.y += offsetY * (i + 1) - delta / 2.0f;
                tf.localPosition = pos;
            }
        }

        mOldSize = screenSize;
    }

    #endregion
}
