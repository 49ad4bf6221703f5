// Stand-in for NGUI's UIInput: a text field.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public string value = "";
	// The text shown while the field is empty.
	public string defaultText = "";
	// Whether it has the keyboard focus.
	public bool selected;
}
