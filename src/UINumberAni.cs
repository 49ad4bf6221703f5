/*
 * Counts an integer label toward a target over a period, using one component per label object,
 * created on demand. SetTarget computes a per-second speed from the label's current text and
 * enables the component. LateUpdate then steps the text until it reaches the target and disables
 * itself. The label text must parse as an integer, because it is re-read every frame.
 */
using UnityEngine;



public class UINumberAni : MonoBehaviour
{
    int mTarget = 0;
    UILabel mLabel;
    float mSpeed = 0;
    public float duration = 1;

    public static void SetTarget(GameObject labelObj, int target, float period = 1f)
    {
        UINumberAni ani = labelObj.GetComponent<UINumberAni>();

        if (ani == null)
            ani = labelObj.AddComponent<UINumberAni>();

        // A non-positive period writes the target at once instead of dividing by it.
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

    public static void Set(GameObject labelObj, int value)
    {
        UINumberAni ani = labelObj.GetComponent<UINumberAni>();

        if (ani == null)
            ani = labelObj.AddComponent<UINumberAni>();

        ani.SetValue(value);
        ani.enabled = false;
    }

    void SetTargetValue(int targetValue, float period = 1f)
    {
        if (duration < 0.1) duration = 0.1f;

        mTarget = targetValue;
        duration = period;
        int now = int.Parse(mLabel.text);
        mSpeed = mTarget - now;
        mSpeed /= duration;
    }

    void SetValue(int value)
    {
        mTarget = value;
        duration = 1;
        mSpeed = 0;
        mLabel.text = value.ToString();
    }

    void Awake()
    {
        if (duration < 0.1) duration = 0.1f;
        mLabel = GetComponent<UILabel>();
    }

    void LateUpdate()
    {
        if (mSpeed == 0)
        {
            enabled = false;
            return;
        }

        int now = int.Parse(mLabel.text);
        // Rounding away from the current value moves at least one unit per frame, e.g. 0 to 100
        // over 2 s is 50 per second, 0.8 in a 16 ms frame, rounded up to 1.
        int dest = mSpeed < 0
            ? Mathf.FloorToInt(now + mSpeed * Time.deltaTime)
            : Mathf.CeilToInt(now + mSpeed * Time.deltaTime);
        if (mSpeed < 0)
        {
            if (dest <= mTarget)
            {
                dest = mTarget;
                mSpeed = 0;
            }
        }
        else
        {
            if (dest >= mTarget)
            {
                dest = mTarget;
                mSpeed = 0;
            }
        }

        mLabel.text = dest.ToString();
    }
}
