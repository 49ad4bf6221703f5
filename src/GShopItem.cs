/*
 * Looks up the shop entry's child objects once in Awake and exposes them as public fields. Every
 * path starts at "m_good", and three nested groups, "m_first", "m_monthy_card" and "m_price", each
 * hold their own children.
 */
using UnityEngine;

public class GShopItem : MonoBehaviour
{
    public GameObject m_bigIcon;
    public GameObject m_first;
    public GameObject m_good;
    public GameObject m_hint;
    public GameObject m_IconExtra;
    public GameObject m_IconExtra_0;
    public GameObject m_limit;
    public GameObject m_monthy_card;
    public GameObject m_price;
    public GameObject m_smallIcon;
    public GameObject txt_dayleft;
    public GameObject txt_everyday;
    public GameObject txt_firstPayRate;
    public GameObject txt_itemName;
    public GameObject txt_itemNum;
    public GameObject txt_limit;
    public GameObject txt_price;
    public GameObject txt_rmbLabel;
    public GameObject txt_yuanbaoLabel;

    /// <summary>
    /// Each Find starts from this component's own transform, so the order of these assignments does
    /// not matter. An absent path yields null, and the .gameObject access throws
    /// NullReferenceException, which stops the remaining lookups.
    /// </summary>
    private void Awake()
    {
        m_bigIcon = transform.Find("m_good/m_bigIcon").gameObject;
        m_first = transform.Find("m_good/m_first").gameObject;
        // This container is fetched after its own children; that is harmless because no lookup
        // depends on an earlier one.
        m_good = transform.Find("m_good").gameObject;
        m_hint = transform.Find("m_good/m_first/m_hint").gameObject;
        m_IconExtra = transform.Find("m_good/m_first/m_IconExtra").gameObject;
        // Both "m_first" and "m_monthy_card" contain a child named "m_IconExtra", so this second
        // one is stored in the field suffixed _0 to keep the two apart.
        m_IconExtra_0 = transform.Find("m_good/m_monthy_card/m_IconExtra").gameObject;
        m_limit = transform.Find("m_good/m_limit").gameObject;
        m_monthy_card = transform.Find("m_good/m_monthy_card").gameObject;
        m_price = transform.Find("m_good/m_price").gameObject;
        m_smallIcon = transform.Find("m_good/m_smallIcon").gameObject;
        txt_dayleft = transform.Find("m_good/m_monthy_card/txt_dayleft").gameObject;
        txt_everyday = transform.Find("m_good/m_monthy_card/txt_everyday").gameObject;
        txt_firstPayRate = transform.Find("m_good/m_first/txt_firstPayRate").gameObject;
        txt_itemName = transform.Find("m_good/txt_itemName").gameObject;
        txt_itemNum = transform.Find("m_good/txt_itemNum").gameObject;
        txt_limit = transform.Find("m_good/m_limit/txt_limit").gameObject;
        txt_price = transform.Find("m_good/m_price/txt_price").gameObject;
        txt_rmbLabel = transform.Find("m_good/m_price/txt_rmbLabel").gameObject;
        txt_yuanbaoLabel = transform.Find("m_good/m_price/txt_yuanbaoLabel").gameObject;

    }
}
