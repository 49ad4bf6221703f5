/*
 * Copies this object's world position into a field every frame, also in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class WorldPosition : MonoBehaviour {
	public Vector3 pos = new Vector3();
	void Update () {
		pos = transform.position;
	}
}
