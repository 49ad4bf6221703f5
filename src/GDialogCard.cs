/*
 * Keeps the card picture under hero and the name and dialog texts under dialog as fields set once
 * in Awake.
 */
using UnityEngine;

public class GDialogCard: MonoBehaviour
{
    public GameObject m_card_pic;
    public GameObject txt_card_name;
    public GameObject txt_dialog;

    void Awake()
    {
        m_card_pic = transform.Find("hero/m_card_pic").gameObject;
        txt_card_name = transform.Find("dialog/txt_card_name").gameObject;
        txt_dialog = transform.Find("dialog/txt_dialog").gameObject;
    }
}
