/*
 * Caches the parts of an exchange confirmation dialog: cancel and OK buttons, and under info the
 * item icon, frame and fragment mask, the item name, description and owned amount, and the sale
 * amount, price and currency icon. All lookups run once in Awake.
 */
using UnityEngine;

public class GExchangeComfirm: MonoBehaviour
{
    public GameObject btn_cancel;
    public GameObject btn_ok;
    public GameObject m_currency_icon;
    public GameObject m_frag_mask;
    public GameObject m_item_frame;
    public GameObject m_item_icon;
    public GameObject txt_item_amount;
    public GameObject txt_item_des;
    public GameObject txt_item_name;
    public GameObject txt_own_amount;
    public GameObject txt_price;

    void Awake()
    {
        btn_cancel = transform.Find("btn_cancel").gameObject;
        btn_ok = transform.Find("btn_ok").gameObject;
        // Sale details sit two levels down under info/sell_info, split into cost and sellamount
        // groups, so renaming either group breaks these paths.
        m_currency_icon = transform.Find("info/sell_info/cost/m_currency_icon").gameObject;
        m_frag_mask = transform.Find("info/ico/m_frag_mask").gameObject;
        m_item_frame = transform.Find("info/ico/m_item_frame").gameObject;
        m_item_icon = transform.Find("info/ico/m_item_icon").gameObject;
        txt_item_amount = transform.Find("info/sell_info/sellamount/txt_item_amount").gameObject;
        txt_item_des = transform.Find("info/txt_item_des").gameObject;
        txt_item_name = transform.Find("info/txt_item_name").gameObject;
        txt_own_amount = transform.Find("info/amount/txt_own_amount").gameObject;
        txt_price = transform.Find("info/sell_info/cost/txt_price").gameObject;
    }
}
