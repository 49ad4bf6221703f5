using UnityEngine;

public class GApplyInfo : MonoBehaviour {
	public GameObject m_headFrame;
	public GameObject m_headPic;
	public GameObject m_selected;
	public GameObject m_selectedPic;
	public GameObject txt_level;
	public GameObject txt_login;
	public GameObject txt_name;
	public GameObject txt_zhanli;
	private void Awake() {
		m_headFrame = transform.Find("xuanze/m_headFrame").gameObject;
		m_headPic = transform.Find("xuanze/m_headPic").gameObject;
		m_selected = transform.Find("xuanze/m_selected").gameObject;
		m_selectedPic = transform.Find("xuanze/m_selectedPic").gameObject;
		txt_level = transform.Find("xuanze/txt_level").gameObject;
		txt_login = transform.Find("xuanze/txt_login").gameObject;
		txt_name = transform.Find("xuanze/txt_name").gameObject;
		txt_zhanli = transform.Find("xuanze/txt_zhanli").gameObject;
	}
}
