/*
 * Gives the four cells under m_cells a GSimpleEquipCell component each and keeps them as fields,
 * along with the m_cells node and its UIGameObjectList array, so a row can be filled per cell or
 * by looping.
 */
using UnityEngine;

public class GEquipRow: MonoBehaviour
{
    public GSimpleEquipCell grp_cell1;
    public GSimpleEquipCell grp_cell2;
    public GSimpleEquipCell grp_cell3;
    public GSimpleEquipCell grp_cell4;
    public GameObject[] m_cells;
    public GameObject m_cellsObj;

    void Awake()
    {
        grp_cell1 = View.AddComponentIfNotExist<GSimpleEquipCell>(transform.Find("m_cells/grp_cell1").gameObject);
        grp_cell2 = View.AddComponentIfNotExist<GSimpleEquipCell>(transform.Find("m_cells/grp_cell2").gameObject);
        grp_cell3 = View.AddComponentIfNotExist<GSimpleEquipCell>(transform.Find("m_cells/grp_cell3").gameObject);
        grp_cell4 = View.AddComponentIfNotExist<GSimpleEquipCell>(transform.Find("m_cells/grp_cell4").gameObject);
        // A missing UIGameObjectList on m_cells makes this line throw.
        m_cells = transform.Find("m_cells").gameObject.GetComponent<UIGameObjectList>().objects;
        m_cellsObj = transform.Find("m_cells").gameObject;
    }
}
