// Stand-in for NGUI's UIRoot: the top of the interface, with the height it is laid out for.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;

	// The size of a screen pixel in interface units.
	public float pixelSizeAdjustment
	{
		get { return (float)manualHeight / Screen.height; }
	}
}
