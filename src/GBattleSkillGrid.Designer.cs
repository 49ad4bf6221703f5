using UnityEngine;

public class GBattleSkillGrid : MonoBehaviour {
	public GameObject m_cool;
	public GameObject m_dead_mask;
	public GameObject m_effect_can_perform;
	public GameObject m_effect_skill_ok;
	public GameObject m_head;
	public GameObject m_head_frame;
	public GameObject m_icon;
	public GameObject m_skill;
	public GameObject pgsb_hp;
	private void Awake() {
		m_cool = transform.Find("m_skill/cool/m_cool").gameObject;
		m_dead_mask = transform.Find("head/m_dead_mask").gameObject;
		m_effect_can_perform = transform.Find("m_effect_can_perform").gameObject;
		m_effect_skill_ok = transform.Find("m_effect_skill_ok").gameObject;
		m_head = transform.Find("head/m_head").gameObject;
		m_head_frame = transform.Find("head/m_head_frame").gameObject;
		m_icon = transform.Find("m_skill/m_icon").gameObject;
		m_skill = transform.Find("m_skill").gameObject;
		pgsb_hp = transform.Find("pgsb_hp").gameObject;
	}
}
