// Stand-in for NGUI's SpringPanel: pulls a scroll view's panel towards a local position, like
// SpringPosition; on arrival it sits there and disables itself.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	Vector3 mTarget;
	float mStrength = 10f;

	void Update()
	{
		transform.localPosition = Spring.Step(transform.localPosition, mTarget, mStrength, Time.deltaTime);
		if (transform.localPosition == mTarget)
			enabled = false;
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null)
			sp = go.AddComponent<SpringPanel>();
		sp.mTarget = pos;
		sp.mStrength = strength;
		sp.enabled = true;
		return sp;
	}
}
