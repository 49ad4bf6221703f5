// Stand-in for NGUI's RealTime: time that ignores Time.timeScale.
using UnityEngine;

public static class RealTime
{
	public static float time
	{
		get { return Time.realtimeSinceStartup; }
	}

	// The last frame's step, unscaled.
	public static float deltaTime
	{
		get { return Time.timeScale > 0f ? Time.deltaTime / Time.timeScale : 0f; }
	}
}
