/*
 * Caches the ckb_jb toggle, its m_effect_jipan child, m_notActive and txt_name in Awake.
 */
using UnityEngine;

public class GJiBanName : MonoBehaviour
{
	public GameObject ckb_jb;
	public GameObject m_effect_jipan;
	public GameObject m_notActive;
	public GameObject txt_name;

    void Awake()
    {
        ckb_jb = transform.Find("ckb_jb").gameObject;
        // m_effect_jipan is nested under ckb_jb, so deactivating ckb_jb also hides the effect.
        m_effect_jipan = transform.Find("ckb_jb/m_effect_jipan").gameObject;
        m_notActive = transform.Find("m_notActive").gameObject;
        txt_name = transform.Find("txt_name").gameObject;

    }
}
