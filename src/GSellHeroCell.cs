/*
 * Caches one selectable hero entry: the ckb_select object and its m_ck child, the frame, picture,
 * level and name. GSellHeroRow attaches this component to each of its six cells.
 */
using UnityEngine;

public class GSellHeroCell : MonoBehaviour
{
    public GameObject ckb_select = null;

    public GameObject m_ck = null;

    public GameObject m_frame = null;

    public GameObject m_pic = null;

    public GameObject txt_level = null;

    public GameObject txt_name = null;


    private void Awake()
    {
        ckb_select = this.transform.Find("ckb_select").gameObject;
        m_ck = this.transform.Find("ckb_select/m_ck").gameObject;
        m_frame = this.transform.Find("m_frame").gameObject;
        m_pic = this.transform.Find("m_pic").gameObject;
        txt_level = this.transform.Find("txt_level").gameObject;
        txt_name = this.transform.Find("txt_name").gameObject;
    }
}
