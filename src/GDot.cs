/*
 * Stores the off and on child objects of a dot indicator when the component wakes.
 */
using UnityEngine;

public class GDot: MonoBehaviour
{
    public GameObject m_dot_off;
    public GameObject m_dot_on;

    void Awake()
    {
        m_dot_off = transform.Find("m_dot_off").gameObject;
        m_dot_on = transform.Find("m_dot_on").gameObject;
    }
}
