// Stand-in for NGUI's UIAtlas: a texture holding many sprites. The atlases are art assets, served blank:
// no sprite data.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public Material spriteMaterial;
	public bool premultipliedAlpha;

	public Texture texture
	{
		get { return spriteMaterial != null ? spriteMaterial.mainTexture : null; }
	}

	// The entry of that sprite; a blank atlas has none.
	public UISpriteData GetSprite(string name)
	{
		return null;
	}
}
