using UnityEngine;

public class GActivityLabelCell : MonoBehaviour {
	public GameObject ckb_activity;
	public GameObject m_activity_inactive;
	public GameObject m_activity_label;
	public GameObject m_new_hint;
	public GameObject m_select;
	private void Awake() {
		ckb_activity = transform.Find("ckb_activity").gameObject;
		m_activity_inactive = transform.Find("m_activity_inactive").gameObject;
		m_activity_label = transform.Find("activity_active/m_activity_label").gameObject;
		m_new_hint = transform.Find("m_new_hint").gameObject;
		m_select = transform.Find("ckb_activity/m_select").gameObject;
	}
}
