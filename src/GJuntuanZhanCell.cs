/*
 * Caches m_dead and m_select in Awake. It also gets a GJuntuanDuizhanRoleHead on the m_head child
 * through View.AddComponentIfNotExist, and that component binds the head's own parts.
 */
using UnityEngine;

public class GJuntuanZhanCell : MonoBehaviour
{
	public GameObject m_dead;
	public GJuntuanDuizhanRoleHead m_head;
	public GameObject m_select;

    void Awake()
    {
        m_dead = transform.Find("m_dead").gameObject;
        m_head = View.AddComponentIfNotExist<GJuntuanDuizhanRoleHead>(transform.Find("m_head").gameObject);
        m_select = transform.Find("m_select").gameObject;

    }
}
