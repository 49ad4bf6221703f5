using UnityEngine;

/// <summary>
/// ping-pong alpha animation.
/// </summary>
public class UIAlphaAnimation : MonoBehaviour
{
    /// <summary>
    /// animation time.
    /// </summary>
    public float duration = 1.0f;

    /// <summary>
    /// from value.
    /// </summary>
    public float from = 1.0f;

    /// <summary>
    /// to value.
    /// </summary>
    public float to;

    /// <summary>
    /// alpha tweener.
    /// </summary>
    private TweenAlphaEx mTweener;

    /// <summary>
    /// alpha animation.
    /// </summary>
    void Start()
    {
        // Clamp to at least 0.1 s so Begin never takes its instant, non-animating branch.
        if (duration < 0.1)
        {
            duration = 0.1f;
        }

        // The tweener is created only once, and it ping-pongs between from and to.
        if (mTweener == null)
        {
            mTweener = TweenAlphaEx.Begin(
                gameObject,
                duration,
                from,
                to);
            mTweener.style = UITweener.Style.PingPong;
            mTweener.method = UITweener.Method.EaseInOut;
        }
    }

    /// <summary>
    /// reset.
    /// </summary>
    public void Reset()
    {
        if (mTweener != null)
        {
            // Force forward play, then rewind to the start value.
            mTweener.Play(true);
            mTweener.ResetToBeginning();
        }
    }
}
