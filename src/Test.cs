/*
 * Makes the attached camera render a depth texture and sort transparent objects orthographically.
 */
using UnityEngine;

[RequireComponent(typeof(Camera)), ExecuteInEditMode]
public class Test : MonoBehaviour {

	void Awake()
	{
		camera.depthTextureMode = DepthTextureMode.Depth;
		camera.transparencySortMode = TransparencySortMode.Orthographic;
	}
}
