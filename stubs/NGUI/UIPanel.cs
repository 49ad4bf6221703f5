// Stand-in for NGUI's UIPanel: the root of a group of widgets, with its depth, alpha and clip region. No
// renderer: clipping does nothing.
using UnityEngine;

public class UIPanel : UIRect
{
	float mAlpha = 1f;

	public int depth;

	// The clip rectangle: (centre x, centre y, width, height), and its soft edge.
	public Vector4 baseClipRegion;
	public Vector2 clipSoftness;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	// The area the panel shows: its clip region, or the whole screen when it has none.
	public Vector4 finalClipRegion
	{
		get
		{
			if (baseClipRegion.z > 0f && baseClipRegion.w > 0f)
				return baseClipRegion;
			return new Vector4(0f, 0f, Screen.width, Screen.height);
		}
	}
}
