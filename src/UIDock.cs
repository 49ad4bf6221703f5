using UnityEngine;

/// <summary>
/// ui dock.
/// </summary>
public sealed class UIDock : MonoBehaviour
{
    /// <summary>
    /// The dock side definition.
    /// </summary>
    public enum Side
    {
        /// <summary>
        /// 左下角.
        /// </summary>
        BottomLeft,

        /// <summary>
        /// 左边.
        /// </summary>
        Left,

        /// <summary>
        /// 左上角.
        /// </summary>
        TopLeft,

        /// <summary>
        /// 顶部.
        /// </summary>
        Top,

        /// <summary>
        /// 右上角.
        /// </summary>
        TopRight,

        /// <summary>
        /// 右边.
        /// </summary>
        Right,

        /// <summary>
        /// 右下角.
        /// </summary>
        BottomRight,

        /// <summary>
        /// 底边.
        /// </summary>
        Bottom,
    }

    /// <summary>
    /// default screen width.
    /// </summary>
    private const float DefaultScreenWidh = 960f;

    /// <summary>
    /// default screen height.
    /// </summary>
    private const float DefaultScreenHeight = 640f;

    /// <summary>
    /// Default ratio.
    /// </summary>
    private const float DefaultRatio = 1.5f;

    /// <summary>
    /// Dock side.
    /// </summary>
    public UIDock.Side dockSide;

    /// <summary>
    /// Initial position.
    /// </summary>
    private Vector3 mInitialPos;

    /// <summary>
    /// Screen width.
    /// </summary>
    private int mScreenWidth;

    /// <summary>
    /// Screen height.
    /// </summary>
    private int mScreenHeight;

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
        // Zeroed so the first Update always repositions.
        mScreenHeight = 0;
        mScreenWidth = 0;
        var localPosition = transform.localPosition;
        // Offsets are always rebuilt from this design-time position, so they never accumulate
        // across resizes.
        mInitialPos = new Vector3(localPosition.x, localPosition.y, localPosition.z);
        Update();
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    private void Update()
    {
        // Work happens only when the resolution changes.
        if (mScreenHeight == Screen.height && mScreenWidth == Screen.width)
        {
            return;
        }

        mScreenHeight = Screen.height;
        mScreenWidth = Screen.width;
        var viewportOffset = new Vector3(mInitialPos.x, mInitialPos.y, mInitialPos.z);

        float screenWidth = Screen.width;
        float screenHeight = Screen.height;

        Rect viewport = new Rect();
        // Wider than 960:640, height stays 640 and the virtual width grows. At 1136 x 640, width =
        // 1136 and diff = (1136 - 960) / 2 = 88, so left docks move -88 and right docks +88. Top,
        // Bottom and the vertical position of corners are unchanged.
        if (screenWidth / screenHeight > DefaultRatio)
        {
            viewport.height = DefaultScreenHeight;
            viewport.width = screenWidth * DefaultScreenHeight / screenHeight;

            float diff = (viewport.width - DefaultScreenWidh) / 2f;
            if (dockSide == Side.TopLeft || dockSide == Side.Left || dockSide == Side.BottomLeft)
            {
                viewportOffset.x -= diff;
            }
            else if (dockSide == Side.TopRight || dockSide == Side.Right || dockSide == Side.BottomRight)
            {
                viewportOffset.x += diff;
            }
        }
        else
        {
            // Narrower or equal, width stays 960 and the height grows. At 1024 x 768, height = 768
            // * 960 / 1024 = 720 and diff = 40, so top docks move +40 and bottom docks -40.
            viewport.width = DefaultScreenWidh;
            viewport.height = screenHeight * DefaultScreenWidh / screenWidth;

            float diff = (viewport.height - DefaultScreenHeight) / 2f;
            if (dockSide == Side.Top || dockSide == Side.TopLeft || dockSide == Side.TopRight)
            {
                viewportOffset.y += diff;
            }
            else if (dockSide == Side.Bottom || dockSide == Side.BottomLeft || dockSide == Side.BottomRight)
            {
                viewportOffset.y -= diff;
            }
        }

        // Keep the current z rather than the one captured in Start.
        viewportOffset.z = transform.localPosition.z;
        transform.localPosition = viewportOffset;
    }
}
