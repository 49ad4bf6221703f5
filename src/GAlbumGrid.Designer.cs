using UnityEngine;

public class GAlbumGrid : MonoBehaviour {
	public GameObject btn_drop_from;
	public GameObject m_frame;
	public GameObject m_frame_grey;
	public GameObject m_icon_sprite;
	public GameObject txt_name;
	private void Awake() {
		btn_drop_from = transform.Find("btn_drop_from").gameObject;
		m_frame = transform.Find("m_frame").gameObject;
		m_frame_grey = transform.Find("m_frame_grey").gameObject;
		m_icon_sprite = transform.Find("m_icon_sprite").gameObject;
		txt_name = transform.Find("txt_name").gameObject;
	}
}
