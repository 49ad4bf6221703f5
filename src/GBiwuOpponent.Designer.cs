using UnityEngine;

public class GBiwuOpponent : MonoBehaviour {
	public GameObject m_head;
	public GameObject m_head_frame;
	public GameObject m_rank;
	public GameObject txt_level;
	public GameObject txt_name;
	public GameObject txt_rank;
	public GameObject txt_zhanli;
	private void Awake() {
		m_head = transform.Find("head/m_head").gameObject;
		m_head_frame = transform.Find("head/m_head_frame").gameObject;
		m_rank = transform.Find("m_rank").gameObject;
		txt_level = transform.Find("level/txt_level").gameObject;
		txt_name = transform.Find("name/txt_name").gameObject;
		txt_rank = transform.Find("m_rank/txt_rank").gameObject;
		txt_zhanli = transform.Find("zhanli/txt_zhanli").gameObject;
	}
}
