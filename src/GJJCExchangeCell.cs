/*
 * Caches the parts of one exchange entry in Awake. All of them sit under the m_item child, with
 * the icon pieces grouped under ico and each text object under its own parent.
 */
using UnityEngine;

public class GJJCExchangeCell : MonoBehaviour
{
	public GameObject btn_exchange;
	public GameObject m_frag_mask;
	public GameObject m_frame;
	public GameObject m_icon;
	public	GameObject m_item;
	public GameObject txt_des;
	public GameObject txt_name;
	public GameObject txt_price;

    void Awake()
    {
        // Find returns null for a path that does not exist, and reading .gameObject then throws,
        // so renaming any of these children breaks Awake.
        btn_exchange = transform.Find("m_item/btn_exchange").gameObject;
        m_frag_mask = transform.Find("m_item/ico/m_frag_mask").gameObject;
        m_frame = transform.Find("m_item/ico/m_frame").gameObject;
        m_icon = transform.Find("m_item/ico/m_icon").gameObject;
        m_item = transform.Find("m_item").gameObject;
        txt_des = transform.Find("m_item/des/txt_des").gameObject;
        txt_name = transform.Find("m_item/name/txt_name").gameObject;
        txt_price = transform.Find("m_item/price/txt_price").gameObject;

    }
}
