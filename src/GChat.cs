/*
 * Collects the two halves of a chat line, m_me for the player's own side and m_opponent for the
 * other side, plus the head, frame, message and background objects under each, into public fields
 * during Awake.
 */
using UnityEngine;

public class GChat: MonoBehaviour
{
    public GameObject m_friendHead;
    public GameObject m_friendHeadFrame;
    public GameObject m_me;
    public GameObject m_message;
    public GameObject m_message_0;
    public GameObject m_my_bg;
    public GameObject m_myHead;
    public GameObject m_myHeadFrame;
    public GameObject m_opponent;
    public GameObject m_other_background;

    void Awake()
    {
        m_friendHead = transform.Find("m_opponent/m_friendHead").gameObject;
        m_friendHeadFrame = transform.Find("m_opponent/m_friendHeadFrame").gameObject;
        m_me = transform.Find("m_me").gameObject;
        m_message = transform.Find("m_me/m_message").gameObject;
        // Both sides have a child named m_message; this one is the opponent's copy, stored under
        // the suffixed field name.
        m_message_0 = transform.Find("m_opponent/m_message").gameObject;
        m_my_bg = transform.Find("m_me/m_my_bg").gameObject;
        m_myHead = transform.Find("m_me/m_myHead").gameObject;
        m_myHeadFrame = transform.Find("m_me/m_myHeadFrame").gameObject;
        m_opponent = transform.Find("m_opponent").gameObject;
        m_other_background = transform.Find("m_opponent/m_other_background").gameObject;
    }
}
