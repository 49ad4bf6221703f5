// Stand-in for NGUI's TweenScale: changes the object's local scale from one value to another.
using UnityEngine;

public class TweenScale : UITweener
{
	Vector3 mFrom = Vector3.one;
	Vector3 mTo = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localScale = mFrom + (mTo - mFrom) * factor;
	}

	// Scales the object from its scale to scale in that many seconds (at once when none).
	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.mFrom = go.transform.localScale;
		comp.mTo = scale;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
