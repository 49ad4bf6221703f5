// Stand-in for NGUI's UISprite: a widget showing one named sprite of an atlas. No renderer: the fill
// methods make no geometry.
using UnityEngine;

public class UISprite : UIWidget
{
	UIAtlas mAtlas;
	string mSpriteName;
	float mFillAmount = 1f;

	// The atlas entry of spriteName, once looked up.
	protected UISpriteData mSprite;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set
		{
			if (mAtlas == value)
				return;
			mAtlas = value;
			mSprite = null;
		}
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set
		{
			if (mSpriteName == value)
				return;
			mSpriteName = value;
			mSprite = null;
		}
	}

	// How much of a filled sprite shows, 0 to 1.
	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}

	public override Material material
	{
		get { return mAtlas != null ? mAtlas.spriteMaterial : null; }
	}

	// Adds the sliced quads of the outer and inner UV rectangles: nothing, without a renderer.
	protected void Fill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols, Rect outer, Rect inner)
	{
	}
}
