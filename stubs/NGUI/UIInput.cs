// Stand-in for NGUI's UIInput: a text field. Its label shows the value, as NGUI's does; with no
// label given, it takes the first label among its children.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;
	// The text shown while the field is empty.
	public string defaultText = "";
	// Whether it has the keyboard focus.
	public bool selected;

	string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value;
			if (label == null)
				label = GetComponentInChildren<UILabel>();
			if (label != null)
				label.text = value;
		}
	}
}
