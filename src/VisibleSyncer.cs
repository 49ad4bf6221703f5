/*
 * Sets every object in Sync to this object's own active flag at start and on each enable or
 * disable.
 */
using UnityEngine;

public class VisibleSyncer : MonoBehaviour {
	public GameObject[] Sync;
	
	void Start () {
		syncActive ();
	}
	
	void OnEnable () {
		syncActive ();
	}
	
	void OnDisable () {
		syncActive ();
	}
	
	void syncActive () {
		foreach(GameObject obj in Sync){
			obj.SetActive(gameObject.activeSelf);
		}
	}
}
