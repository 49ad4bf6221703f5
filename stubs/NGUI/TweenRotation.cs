// Stand-in for NGUI's TweenRotation: turns the object's local rotation from one rotation to another.
using UnityEngine;

public class TweenRotation : UITweener
{
	Quaternion mFrom = Quaternion.identity;
	Quaternion mTo = Quaternion.identity;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localRotation = Quaternion.Lerp(mFrom, mTo, factor);
	}

	// Turns the object from its rotation to rot in that many seconds (at once when none).
	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation comp = Begin<TweenRotation>(go, duration);
		comp.mFrom = go.transform.localRotation;
		comp.mTo = rot;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
