using UnityEngine;

public class GBattlePosition : MonoBehaviour {
	public GameObject m_bingzhong;
	public GameObject m_head;
	public GameObject m_head_frame;
	public GameObject m_info;
	public GameObject m_lock;
	private void Awake() {
		m_bingzhong = transform.Find("m_info/m_bingzhong").gameObject;
		m_head = transform.Find("m_info/m_head").gameObject;
		m_head_frame = transform.Find("m_info/m_head_frame").gameObject;
		m_info = transform.Find("m_info").gameObject;
		m_lock = transform.Find("m_lock").gameObject;
	}
}
