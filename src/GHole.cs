/*
 * Caches the m_arrow and m_hole_mask children in Awake for later use.
 */
using UnityEngine;

public class GHole : MonoBehaviour
{
	public GameObject m_arrow;
	public GameObject m_hole_mask;

    void Awake()
    {
        m_arrow = transform.Find("m_arrow").gameObject;
        m_hole_mask = transform.Find("m_hole_mask").gameObject;

    }
}
