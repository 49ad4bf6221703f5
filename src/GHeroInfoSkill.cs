/*
 * Awake finds the skill icon, level text and name text under this transform and keeps them in
 * public fields for other code.
 */
using UnityEngine;

public class GHeroInfoSkill : MonoBehaviour
{
	public GameObject m_skill_icon; //路径：ico/m_skill_icon
	public GameObject txt_skill_level; //路径：ico/txt_skill_level
	public GameObject txt_skill_name; //路径：txt_skill_name

	void Awake()
	{
		m_skill_icon = transform.Find("ico/m_skill_icon").gameObject;
		txt_skill_level = transform.Find("ico/txt_skill_level").gameObject;
		txt_skill_name = transform.Find("txt_skill_name").gameObject;
	}
}
