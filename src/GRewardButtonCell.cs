/*
 * Caches a reward button, its m_new_hint marker, and the picture nested inside btn_event. Moving
 * the picture out of the button breaks its lookup.
 */
using UnityEngine;

public class GRewardButtonCell : MonoBehaviour
{
    public GameObject btn_event = null;

    public GameObject m_new_hint = null;

    public GameObject m_reward_button_pic = null;


    private void Awake()
    {
        btn_event = this.transform.Find("btn_event").gameObject;
        m_new_hint = this.transform.Find("m_new_hint").gameObject;
        m_reward_button_pic = this.transform.Find("btn_event/m_reward_button_pic").gameObject;
    }
}
