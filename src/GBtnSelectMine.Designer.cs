using UnityEngine;

public class GBtnSelectMine : MonoBehaviour {
	public GameObject m_mine_res;
	public GameObject txt_name;
	public GameObject txt_time;
	private void Awake() {
		m_mine_res = transform.Find("m_mine_res").gameObject;
		txt_name = transform.Find("txt_name").gameObject;
		txt_time = transform.Find("time/txt_time").gameObject;
	}
}
