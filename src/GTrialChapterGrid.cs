/*
 * Looks up six objects of a trial chapter entry once in Awake. It reaches through intermediate
 * groups such as "campaign_info" and "title", which get no field of their own.
 */
using UnityEngine;

public class GTrialChapterGrid : MonoBehaviour
{
    public GameObject m_chapter_image;
    public GameObject m_level_limit;
    public GameObject txt_chapter_name;
    public GameObject txt_close_time;
    public GameObject txt_open_time;
    public GameObject txt_reward_desc;

    private void Awake()
    {
        m_chapter_image = transform.Find("campaign_picture/m_chapter_image").gameObject;
        m_level_limit = transform.Find("m_level_limit").gameObject;
        txt_chapter_name = transform.Find("title/txt_chapter_name").gameObject;
        // These two share the "campaign_info/time" group, so renaming any group along that path in
        // the hierarchy makes both lookups throw.
        txt_close_time = transform.Find("campaign_info/time/txt_close_time").gameObject;
        txt_open_time = transform.Find("campaign_info/time/txt_open_time").gameObject;
        txt_reward_desc = transform.Find("campaign_info/rewardinfo/txt_reward_desc").gameObject;

    }
}
