using UnityEngine;

public class GBiwuHead : MonoBehaviour {
	public GameObject m_head;
	public GameObject m_head_frame;
	private void Awake() {
		m_head = transform.Find("m_head").gameObject;
		m_head_frame = transform.Find("m_head_frame").gameObject;
	}
}
