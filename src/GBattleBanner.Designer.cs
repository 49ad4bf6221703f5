using UnityEngine;

public class GBattleBanner : MonoBehaviour {
	public GameObject m_Bingzhong;
	public GameObject m_fg_blue;
	public GameObject m_fg_red;
	public GameObject m_fg_yellow;
	public GameObject m_head;
	public GameObject m_head_frame;
	public GameObject m_head_frame_leader;
	public GameObject pgsb_hp;
	public GameObject txt_name;
	private void Awake() {
		m_Bingzhong = transform.Find("scale/head/m_Bingzhong").gameObject;
		m_fg_blue = transform.Find("scale/pgsb_hp/m_fg_blue").gameObject;
		m_fg_red = transform.Find("scale/pgsb_hp/m_fg_red").gameObject;
		m_fg_yellow = transform.Find("scale/pgsb_hp/m_fg_yellow").gameObject;
		m_head = transform.Find("scale/head/m_head").gameObject;
		m_head_frame = transform.Find("scale/head/m_head_frame").gameObject;
		m_head_frame_leader = transform.Find("scale/head/m_head_frame_leader").gameObject;
		pgsb_hp = transform.Find("scale/pgsb_hp").gameObject;
		txt_name = transform.Find("scale/txt_name").gameObject;
	}
}
