using UnityEngine;

public class GBasicReward : MonoBehaviour {
	public GameObject txt_title;
	public GameObject txt_value;
	private void Awake() {
		txt_title = transform.Find("txt_title").gameObject;
		txt_value = transform.Find("txt_value").gameObject;
	}
}
