/*
 * Each frame, turns this object so its forward axis matches the camera's up direction and its up
 * axis points away from the camera.
 */
using UnityEngine;

public class Billboard : MonoBehaviour
{
	public GameObject mCamera;
	
	void Start ()
	{
	
	}
	
	void Update ()
	{
		Vector3 viewDir = mCamera.transform.position - gameObject.transform.position;
		Vector3 upVector = mCamera.transform.rotation * Vector3.up;  
		Quaternion lookRotation = new Quaternion();
		lookRotation.SetLookRotation(upVector, -viewDir);
		gameObject.transform.rotation = lookRotation;
	}
}
