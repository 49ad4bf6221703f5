// Part of the NGUI stand-in (no NGUI counterpart): the step SpringPosition and SpringPanel share.
using UnityEngine;

static class Spring
{
	// Closes the gap to target by a share that grows with strength and time; within a hundredth of a
	// unit it arrives.
	internal static Vector3 Step(Vector3 current, Vector3 target, float strength, float deltaTime)
	{
		Vector3 next = Vector3.Lerp(current, target, 1f - System.MathF.Exp(-strength * deltaTime));
		return (next - target).sqrMagnitude < 0.0001f ? target : next;
	}
}
