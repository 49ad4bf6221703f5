/*
 * Fits out four equipment slots under m_equip_grids with GEquipGrid components and also keeps that
 * node and the objects array of its UIGameObjectList, so a slot can be addressed by field or by
 * looping over the array.
 */
using UnityEngine;

public class GEquipCell: MonoBehaviour
{
    public GEquipGrid grp_grid_1;
    public GEquipGrid grp_grid_2;
    public GEquipGrid grp_grid_3;
    public GEquipGrid grp_grid_4;
    public GameObject[] m_equip_grids;
    public GameObject m_equip_gridsObj;

    void Awake()
    {
        grp_grid_1 = View.AddComponentIfNotExist<GEquipGrid>(transform.Find("m_equip_grids/grp_grid_1").gameObject);
        grp_grid_2 = View.AddComponentIfNotExist<GEquipGrid>(transform.Find("m_equip_grids/grp_grid_2").gameObject);
        grp_grid_3 = View.AddComponentIfNotExist<GEquipGrid>(transform.Find("m_equip_grids/grp_grid_3").gameObject);
        grp_grid_4 = View.AddComponentIfNotExist<GEquipGrid>(transform.Find("m_equip_grids/grp_grid_4").gameObject);
        // Needs a UIGameObjectList on m_equip_grids, or reading objects throws.
        m_equip_grids = transform.Find("m_equip_grids").gameObject.GetComponent<UIGameObjectList>().objects;
        m_equip_gridsObj = transform.Find("m_equip_grids").gameObject;
    }
}
