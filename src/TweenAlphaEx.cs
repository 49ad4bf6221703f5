using UnityEngine;

/// <summary>
/// Tween the object's alpha.
/// </summary>
public class TweenAlphaEx : TweenAlpha
{
    /// <summary>
    /// Tween the value.
    /// </summary>
    public static TweenAlphaEx Begin(GameObject go, float duration, float alphaFrom, float alphaTo)
    {
        TweenAlphaEx comp = UITweener.Begin<TweenAlphaEx>(go, duration);
        comp.from = alphaFrom;
        comp.to = alphaTo;

        // A zero or negative duration jumps straight to the end value and stops the tween.
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
