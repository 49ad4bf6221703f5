/*
 * Animates a progress bar's value forward toward a target over a period, wrapping past full when
 * the target is not ahead of the current value. SetTarget adds the component to the object if
 * needed, then either sets the value at once or computes a per-second speed. LateUpdate advances
 * the value, clamps it at the target and disables itself once it arrives.
 */
using UnityEngine;



public class UIProgressBarAni : MonoBehaviour {
    float mTarget = 0;
    UIProgressBar mProgressBar = null;
    float mSpeed = 0;
    public float duration = 1;

    public static void SetTarget(GameObject labelObj, float target, float period = 1f)
    {
        UIProgressBarAni ani = labelObj.GetComponent<UIProgressBarAni>();

        if (ani == null)
            ani = labelObj.AddComponent<UIProgressBarAni>();

        // A non-positive period sets the value at once and leaves the component disabled.
        if (period <= 0)
        {
            ani.SetValue(target);
            ani.enabled = false;
        }
        else
        {
            ani.SetTargetValue(target, period);
            ani.enabled = true;
        }
    }

    public static void Set(GameObject labelObj, float value)
    {
        UIProgressBarAni ani = labelObj.GetComponent<UIProgressBarAni>();

        if (ani == null)
            ani = labelObj.AddComponent<UIProgressBarAni>();

        ani.SetValue(value);
        ani.enabled = false;
    }

    void SetTargetValue(float targetValue, float period = 1f)
    {
        if (duration < 0.1) duration = 0.1f;

        mTarget = targetValue;
        duration = period;
        float now = mProgressBar.value;
        // A lower or equal target becomes one full lap ahead, e.g. from 0.8 to 0.3 the target
        // becomes 1.3; the next line's check then holds only for a full bar sent to 0 or below.
        if (mTarget <= now) mTarget = 1f + mTarget;
        if (mTarget <= now) mSpeed = 0;
        else
        {
            mSpeed = mTarget - now;
            mSpeed /= duration;
        }
    }

    void SetValue(float value)
    {
        mTarget = value;
        duration = 1;
        mSpeed = 0;
        mProgressBar.value = value;
    }

    void Awake()
    {
        if (duration < 0.1) duration = 0.1f;
        mProgressBar = GetComponent<UIProgressBar>();
    }

    void LateUpdate()
    {
        if (mSpeed == 0)
        {
            enabled = false;
            return;
        }

        float now = mProgressBar.value;
        float dest = now + mSpeed * Time.deltaTime;
        // The step is clamped at the target and the speed zeroed, so the next LateUpdate disables
        // the component.
        if (dest >= mTarget)
        {
            dest = mTarget;
            mSpeed = 0;
        }
        // Values past 1 wrap together with the target, e.g. heading for 1.3, a step to 1.05
        // becomes 0.05 with the target at 0.3; exactly 1 stays as a full bar.
        while (dest > 1)
        {
            dest -= 1;
            mTarget -= 1;
        }
        mProgressBar.value = dest;
    }
}
