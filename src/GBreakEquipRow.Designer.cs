using UnityEngine;

public class GBreakEquipRow : MonoBehaviour {
	public GBreakEquipCell grp_cell1;
	public GBreakEquipCell grp_cell2;
	public GBreakEquipCell grp_cell3;
	public GBreakEquipCell grp_cell4;
	public GBreakEquipCell grp_cell5;
	public GameObject[] m_cells;
	public GameObject m_cellsObj;
	private void Awake() {
		grp_cell1 = View.AddComponentIfNotExist<GBreakEquipCell>(transform.Find("m_cells/grp_cell1").gameObject);
		grp_cell2 = View.AddComponentIfNotExist<GBreakEquipCell>(transform.Find("m_cells/grp_cell2").gameObject);
		grp_cell3 = View.AddComponentIfNotExist<GBreakEquipCell>(transform.Find("m_cells/grp_cell3").gameObject);
		grp_cell4 = View.AddComponentIfNotExist<GBreakEquipCell>(transform.Find("m_cells/grp_cell4").gameObject);
		grp_cell5 = View.AddComponentIfNotExist<GBreakEquipCell>(transform.Find("m_cells/grp_cell5").gameObject);
		m_cells = transform.Find("m_cells").gameObject.GetComponent<UIGameObjectList>().objects;
		m_cellsObj = transform.Find("m_cells").gameObject;
	}
}
