/*
 * Caches the m_star_off and m_star_on children of this star once, in Awake.
 */
using UnityEngine;

public class GHeroStar : MonoBehaviour
{
	public GameObject m_star_off;
	public GameObject m_star_on;

    void Awake()
    {
        m_star_off = transform.Find("m_star_off").gameObject;
        m_star_on = transform.Find("m_star_on").gameObject;

    }
}
