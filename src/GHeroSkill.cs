/*
 * Caches five direct children of a skill entry in Awake and overwrites any Inspector values, so
 * other code can show, hide or fill them without searching the hierarchy again.
 */
using UnityEngine;

public class GHeroSkill : MonoBehaviour
{
	public GameObject ckb_skill;
	public GameObject m_effect_jinengshengji;
	public GameObject m_hint;
	public GameObject m_skillIcon;
	public GameObject txt_level;

    void Awake()
    {
        ckb_skill = transform.Find("ckb_skill").gameObject;
        m_effect_jinengshengji = transform.Find("m_effect_jinengshengji").gameObject;
        m_hint = transform.Find("m_hint").gameObject;
        m_skillIcon = transform.Find("m_skillIcon").gameObject;
        txt_level = transform.Find("txt_level").gameObject;

    }
}
