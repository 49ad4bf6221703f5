using UnityEngine;

public class GBreakEquipCell : MonoBehaviour {
	public GameObject ckb_select;
	public GameObject m_ck;
	public GameObject m_frame;
	public GameObject m_pic;
	public GameObject txt_name;
	private void Awake() {
		ckb_select = transform.Find("ckb_select").gameObject;
		m_ck = transform.Find("ckb_select/m_ck").gameObject;
		m_frame = transform.Find("m_frame").gameObject;
		m_pic = transform.Find("m_pic").gameObject;
		txt_name = transform.Find("txt_name").gameObject;
	}
}
