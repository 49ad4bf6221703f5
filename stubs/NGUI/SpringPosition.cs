// Stand-in for NGUI's SpringPosition: pulls the object's local position towards a target, faster the
// stronger the spring; on arrival it sits on the target and disables itself.
using UnityEngine;

public class SpringPosition : MonoBehaviour
{
	Vector3 mTarget;
	float mStrength = 10f;

	void Update()
	{
		transform.localPosition = Spring.Step(transform.localPosition, mTarget, mStrength, Time.deltaTime);
		if (transform.localPosition == mTarget)
			enabled = false;
	}

	public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPosition sp = go.GetComponent<SpringPosition>();
		if (sp == null)
			sp = go.AddComponent<SpringPosition>();
		sp.mTarget = pos;
		sp.mStrength = strength;
		sp.enabled = true;
		return sp;
	}
}
