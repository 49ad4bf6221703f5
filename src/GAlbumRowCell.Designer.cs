using UnityEngine;

public class GAlbumRowCell : MonoBehaviour {
	public GAlbumGrid m_grid_1;
	public GAlbumGrid m_grid_2;
	public GAlbumGrid m_grid_3;
	public GAlbumGrid m_grid_4;
	public GAlbumGrid m_grid_5;
	public GameObject[] m_grids;
	public GameObject m_gridsObj;
	private void Awake() {
		m_grid_1 = View.AddComponentIfNotExist<GAlbumGrid>(transform.Find("m_grid_1").gameObject);
		m_grid_2 = View.AddComponentIfNotExist<GAlbumGrid>(transform.Find("m_grid_2").gameObject);
		m_grid_3 = View.AddComponentIfNotExist<GAlbumGrid>(transform.Find("m_grid_3").gameObject);
		m_grid_4 = View.AddComponentIfNotExist<GAlbumGrid>(transform.Find("m_grid_4").gameObject);
		m_grid_5 = View.AddComponentIfNotExist<GAlbumGrid>(transform.Find("m_grid_5").gameObject);
		m_grids = transform.Find("m_grids").gameObject.GetComponent<UIGameObjectList>().objects;
		m_gridsObj = transform.Find("m_grids").gameObject;
	}
}
