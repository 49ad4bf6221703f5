/*
 * Sets up one package row with four slots under m_item_grids. Each slot gets a GPackageItemGrid,
 * which resolves the slot's frame, icon, selection and text children in its own Awake.
 */
using UnityEngine;

public class GPackageCell : MonoBehaviour
{
    public GPackageItemGrid grp_item_grid_1 = null;

    public GPackageItemGrid grp_item_grid_2 = null;

    public GPackageItemGrid grp_item_grid_3 = null;

    public GPackageItemGrid grp_item_grid_4 = null;

    public GameObject[] m_item_grids = null;

    public GameObject m_item_gridsObj = null;


    private void Awake()
    {
        grp_item_grid_1 = View.AddComponentIfNotExist<GPackageItemGrid>(this.transform.Find("m_item_grids/grp_item_grid_1").gameObject);
        grp_item_grid_2 = View.AddComponentIfNotExist<GPackageItemGrid>(this.transform.Find("m_item_grids/grp_item_grid_2").gameObject);
        grp_item_grid_3 = View.AddComponentIfNotExist<GPackageItemGrid>(this.transform.Find("m_item_grids/grp_item_grid_3").gameObject);
        grp_item_grid_4 = View.AddComponentIfNotExist<GPackageItemGrid>(this.transform.Find("m_item_grids/grp_item_grid_4").gameObject);
        // The list comes from the UIGameObjectList on the same container as the four slots. The
        // code does not tie its entries to grp_item_grid_1 through grp_item_grid_4.
        m_item_grids = this.transform.Find("m_item_grids").gameObject.GetComponent<UIGameObjectList>().objects;
        m_item_gridsObj = this.transform.Find("m_item_grids").gameObject;
    }
}
