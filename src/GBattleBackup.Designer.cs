using UnityEngine;

public class GBattleBackup : MonoBehaviour {
	public GameObject m_backup_text;
	public GameObject m_card;
	public GameObject m_card_pic;
	public GameObject m_center;
	public GameObject m_name_label;
	public GameObject txt_card_name;
	private void Awake() {
		m_backup_text = transform.Find("root/m_backup_text").gameObject;
		m_card = transform.Find("root/card/m_card").gameObject;
		m_card_pic = transform.Find("root/card/m_card/m_card_pic").gameObject;
		m_center = transform.Find("root/center/m_center").gameObject;
		m_name_label = transform.Find("root/name_label/m_name_label").gameObject;
		txt_card_name = transform.Find("root/name/txt_card_name").gameObject;
	}
}
