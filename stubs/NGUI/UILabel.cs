// Stand-in for NGUI's UILabel: a widget showing a text.
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect
	{
		None,
		Shadow,
		Outline,
	}

	public string text = "";
	public Effect effectStyle;

	// The font's material. Fonts are art assets, so a label gets a blank material of its own.
	public override Material material
	{
		get
		{
			if (mMat == null)
				mMat = new Material(Shader.Find("Unlit/Text"));
			return mMat;
		}
		set { mMat = value; }
	}
}
