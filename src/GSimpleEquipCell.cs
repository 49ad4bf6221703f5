/*
 * Collects nine child objects of an equipment cell into public fields once in Awake; two of them,
 * "btn_from" and "m_fromPic", sit inside the "m_from" group.
 */
using UnityEngine;

public class GSimpleEquipCell : MonoBehaviour
{
    public GameObject btn_from;
    public GameObject ckb_select;
    public GameObject m_cm;
    public GameObject m_frame;
    public GameObject m_from;
    public GameObject m_fromPic;
    public GameObject m_pic;
    public GameObject txt_heroName;
    public GameObject txt_name;

    private void Awake()
    {
        // These assignments replace any Inspector values. A missing child makes Find return null,
        // and the chained .gameObject throws before the later fields are set.
        btn_from = transform.Find("m_from/btn_from").gameObject;
        ckb_select = transform.Find("ckb_select").gameObject;
        m_cm = transform.Find("m_cm").gameObject;
        m_frame = transform.Find("m_frame").gameObject;
        m_from = transform.Find("m_from").gameObject;
        m_fromPic = transform.Find("m_from/m_fromPic").gameObject;
        m_pic = transform.Find("m_pic").gameObject;
        txt_heroName = transform.Find("txt_heroName").gameObject;
        txt_name = transform.Find("txt_name").gameObject;

    }
}
