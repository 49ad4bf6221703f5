/*
 * Caches the m_prop and m_sign children, the m_nums container, and the object list held by the
 * UIGameObjectList on m_nums.
 */
using UnityEngine;

public class GPropChangeTip : MonoBehaviour
{
    public GameObject[] m_nums = null;

    public GameObject m_numsObj = null;

    public GameObject m_prop = null;

    public GameObject m_sign = null;


    private void Awake()
    {
        m_nums = this.transform.Find("m_nums").gameObject.GetComponent<UIGameObjectList>().objects;
        m_numsObj = this.transform.Find("m_nums").gameObject;
        m_prop = this.transform.Find("m_prop").gameObject;
        m_sign = this.transform.Find("m_sign").gameObject;
    }
}
