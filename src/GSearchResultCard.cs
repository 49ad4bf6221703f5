/*
 * Caches a search result card. Directly under this object it takes the background, picture, frame,
 * m_gold_card_effect and m_silver_card_effect; under heroinfo it takes the name, level,
 * m_Bingzhong, txt_bingke_level and star list.
 */
using UnityEngine;

public class GSearchResultCard : MonoBehaviour
{
    public GameObject m_Bingzhong = null;

    public GameObject m_CardBg = null;

    public GameObject m_CardPic = null;

    public GameObject m_frame = null;

    public GameObject m_gold_card_effect = null;

    public GameObject m_silver_card_effect = null;

    public GameObject[] m_stars = null;

    public GameObject m_starsObj = null;

    public GameObject txt_bingke_level = null;

    public GameObject txt_level = null;

    public GameObject txt_name = null;


    private void Awake()
    {
        m_Bingzhong = this.transform.Find("heroinfo/bingke/m_Bingzhong").gameObject;
        m_CardBg = this.transform.Find("m_CardBg").gameObject;
        m_CardPic = this.transform.Find("m_CardPic").gameObject;
        m_frame = this.transform.Find("m_frame").gameObject;
        m_gold_card_effect = this.transform.Find("m_gold_card_effect").gameObject;
        m_silver_card_effect = this.transform.Find("m_silver_card_effect").gameObject;
        // Star elements come from the UIGameObjectList on heroinfo/m_stars, and m_starsObj holds
        // that container.
        m_stars = this.transform.Find("heroinfo/m_stars").gameObject.GetComponent<UIGameObjectList>().objects;
        m_starsObj = this.transform.Find("heroinfo/m_stars").gameObject;
        txt_bingke_level = this.transform.Find("heroinfo/bingke/txt_bingke_level").gameObject;
        // Find matches names exactly, so the capital L in heroinfo/Level and the capital B in
        // m_Bingzhong have to match the hierarchy.
        txt_level = this.transform.Find("heroinfo/Level/txt_level").gameObject;
        txt_name = this.transform.Find("heroinfo/txt_name").gameObject;
    }
}
