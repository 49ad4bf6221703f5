/*
 * Awake stores the m_lock child and the effect nested under it in public fields.
 */
using UnityEngine;

public class GHeroPosUnlock : MonoBehaviour
{
	public GameObject m_lock; //路径：m_lock
	public GameObject m_unlocke_effect; //路径：m_lock/m_unlocke_effect

	void Awake()
	{
		m_lock = transform.Find("m_lock").gameObject;
		m_unlocke_effect = transform.Find("m_lock/m_unlocke_effect").gameObject;
	}
}
