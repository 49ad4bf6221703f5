/*
 * Caches one exchange slot: the item grid with its icon, frame and fragment mask, a sold-out mark,
 * the name text, and the amount and price texts with the currency icon in their own groups.
 */
using UnityEngine;

public class GExchangeGrid: MonoBehaviour
{
    public GameObject m_currency_icon;
    public GameObject m_frag_mask;
    public GameObject m_item_frame;
    public GameObject m_item_grid;
    public GameObject m_item_icon;
    public GameObject m_sold_out;
    public GameObject txt_item_amount;
    public GameObject txt_item_name;
    public GameObject txt_price;

    void Awake()
    {
        m_currency_icon = transform.Find("price/m_currency_icon").gameObject;
        m_frag_mask = transform.Find("m_item_grid/m_frag_mask").gameObject;
        m_item_frame = transform.Find("m_item_grid/m_item_frame").gameObject;
        // m_item_grid is kept as an object as well as being the parent of the icon, frame and
        // mask, so hiding it hides all three.
        m_item_grid = transform.Find("m_item_grid").gameObject;
        m_item_icon = transform.Find("m_item_grid/m_item_icon").gameObject;
        m_sold_out = transform.Find("m_sold_out").gameObject;
        txt_item_amount = transform.Find("amount/txt_item_amount").gameObject;
        txt_item_name = transform.Find("txt_item_name").gameObject;
        txt_price = transform.Find("price/txt_price").gameObject;
    }
}
