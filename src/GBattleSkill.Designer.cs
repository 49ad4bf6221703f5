using UnityEngine;

public class GBattleSkill : MonoBehaviour {
	public GameObject m_card;
	public GameObject m_card_pic;
	public GameObject m_center;
	public GameObject m_ink;
	public GameObject m_name_label;
	public GameObject[] m_skill_name_2;
	public GameObject m_skill_name_2Obj;
	public GameObject[] m_skill_name_3;
	public GameObject m_skill_name_3Obj;
	public GameObject[] m_skill_name_4;
	public GameObject m_skill_name_4Obj;
	public GameObject m_skill_text;
	public GameObject txt_card_name;
	private void Awake() {
		m_card = transform.Find("root/card/m_card").gameObject;
		m_card_pic = transform.Find("root/card/m_card/m_card_pic").gameObject;
		m_center = transform.Find("root/center/m_center").gameObject;
		m_ink = transform.Find("root/skill/m_ink").gameObject;
		m_name_label = transform.Find("root/name_label/m_name_label").gameObject;
		m_skill_name_2 = transform.Find("root/skill/m_skill_text/m_skill_name_2").gameObject.GetComponent<UIGameObjectList>().objects;
		m_skill_name_2Obj = transform.Find("root/skill/m_skill_text/m_skill_name_2").gameObject;
		m_skill_name_3 = transform.Find("root/skill/m_skill_text/m_skill_name_3").gameObject.GetComponent<UIGameObjectList>().objects;
		m_skill_name_3Obj = transform.Find("root/skill/m_skill_text/m_skill_name_3").gameObject;
		m_skill_name_4 = transform.Find("root/skill/m_skill_text/m_skill_name_4").gameObject.GetComponent<UIGameObjectList>().objects;
		m_skill_name_4Obj = transform.Find("root/skill/m_skill_text/m_skill_name_4").gameObject;
		m_skill_text = transform.Find("root/skill/m_skill_text").gameObject;
		txt_card_name = transform.Find("root/name/txt_card_name").gameObject;
	}
}
