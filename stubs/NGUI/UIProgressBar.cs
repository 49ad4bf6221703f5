// Stand-in for NGUI's UIProgressBar: a bar filled from 0 to 1, drawn by its foreground widget.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	float mValue;

	public UIWidget foregroundWidget;

	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}
