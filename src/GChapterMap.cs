/*
 * Grabs the map object and two stage icon children in Awake, giving each icon child a GStageIcon
 * component through View.AddComponentIfNotExist and storing the returned component.
 */
using UnityEngine;

public class GChapterMap: MonoBehaviour
{
    public GameObject m_chapter_map;
    public GStageIcon m_stage_grid_boss;
    public GStageIcon m_stage_grid_normal;

    void Awake()
    {
        m_chapter_map = transform.Find("m_chapter_map").gameObject;
        m_stage_grid_boss = View.AddComponentIfNotExist<GStageIcon>(transform.Find("m_stage_grid_boss").gameObject);
        m_stage_grid_normal = View.AddComponentIfNotExist<GStageIcon>(transform.Find("m_stage_grid_normal").gameObject);
    }
}
