/*
 * Sets up a row of six GSellHeroCell components under m_row, each resolving its own checkbox,
 * frame, picture and texts. It also keeps the m_row container and the object list from its
 * UIGameObjectList.
 */
using UnityEngine;

public class GSellHeroRow : MonoBehaviour
{
    public GSellHeroCell grp_cell1 = null;

    public GSellHeroCell grp_cell2 = null;

    public GSellHeroCell grp_cell3 = null;

    public GSellHeroCell grp_cell4 = null;

    public GSellHeroCell grp_cell5 = null;

    public GSellHeroCell grp_cell6 = null;

    public GameObject[] m_row = null;

    public GameObject m_rowObj = null;


    private void Awake()
    {
        // Cells are named grp_cell1 to grp_cell6. In a row with fewer cells, Find returns null at
        // the first missing one and the .gameObject access throws.
        grp_cell1 = View.AddComponentIfNotExist<GSellHeroCell>(this.transform.Find("m_row/grp_cell1").gameObject);
        grp_cell2 = View.AddComponentIfNotExist<GSellHeroCell>(this.transform.Find("m_row/grp_cell2").gameObject);
        grp_cell3 = View.AddComponentIfNotExist<GSellHeroCell>(this.transform.Find("m_row/grp_cell3").gameObject);
        grp_cell4 = View.AddComponentIfNotExist<GSellHeroCell>(this.transform.Find("m_row/grp_cell4").gameObject);
        grp_cell5 = View.AddComponentIfNotExist<GSellHeroCell>(this.transform.Find("m_row/grp_cell5").gameObject);
        grp_cell6 = View.AddComponentIfNotExist<GSellHeroCell>(this.transform.Find("m_row/grp_cell6").gameObject);
        m_row = this.transform.Find("m_row").gameObject.GetComponent<UIGameObjectList>().objects;
        m_rowObj = this.transform.Find("m_row").gameObject;
    }
}
