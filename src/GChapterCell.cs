/*
 * Binds fourteen child objects of a chapter entry to public fields in Awake: image, progress,
 * reward, limit and new objects at the top level, three frame variants under imgbase_frame, and
 * text objects grouped under limit, title and time. Other code reads these fields instead of
 * calling Find each time.
 */
using UnityEngine;

public class GChapterCell: MonoBehaviour
{
    public GameObject m_chapter_image;
    public GameObject m_chapter_limit;
    public GameObject m_chapter_new;
    public GameObject m_chapter_rate_progress;
    public GameObject m_chapter_reward;
    public GameObject m_frame_activity;
    public GameObject m_frame_advanced;
    public GameObject m_frame_normal;
    public GameObject txt_chapter_level_limit;
    public GameObject txt_chapter_limit;
    public GameObject txt_chapter_name;
    public GameObject txt_chapter_rate_progress;
    public GameObject txt_close_time;
    public GameObject txt_open_time;

    /// <summary>
    /// Lookups run once per instance, before Start, so the fields are ready for any code that fills
    /// the cell after it is created.
    /// </summary>
    void Awake()
    {
        m_chapter_image = transform.Find("m_chapter_image").gameObject;
        m_chapter_limit = transform.Find("m_chapter_limit").gameObject;
        m_chapter_new = transform.Find("m_chapter_new").gameObject;
        m_chapter_rate_progress = transform.Find("m_chapter_rate_progress").gameObject;
        m_chapter_reward = transform.Find("m_chapter_reward").gameObject;
        m_frame_activity = transform.Find("imgbase_frame/m_frame_activity").gameObject;
        m_frame_advanced = transform.Find("imgbase_frame/m_frame_advanced").gameObject;
        m_frame_normal = transform.Find("imgbase_frame/m_frame_normal").gameObject;
        txt_chapter_level_limit = transform.Find("limit/txt_chapter_level_limit").gameObject;
        txt_chapter_limit = transform.Find("limit/txt_chapter_limit").gameObject;
        txt_chapter_name = transform.Find("title/txt_chapter_name").gameObject;
        // This text sits inside m_chapter_rate_progress, so hiding that object also hides the
        // progress text.
        txt_chapter_rate_progress = transform.Find("m_chapter_rate_progress/txt_chapter_rate_progress").gameObject;
        txt_close_time = transform.Find("time/txt_close_time").gameObject;
        txt_open_time = transform.Find("time/txt_open_time").gameObject;
    }
}
