using UnityEngine;

/// <summary>
/// Has no behaviour; only its presence on a GameObject matters.
/// </summary>
public class EmptyComponent : MonoBehaviour {

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
