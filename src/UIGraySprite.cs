/*
 * Renders a sprite with a grey-shaded material while IsGray is set, keeping one such material per
 * atlas in a static cache shared by all instances.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// gray sprite.
/// </summary>
public class UIGraySprite : UISprite
{
    /// <summary>
    /// The gray material cache map.
    /// </summary>
    private static readonly Dictionary<UIAtlas, Material> grayMatCache =
        new Dictionary<UIAtlas, Material>();

    [SerializeField]
    [HideInInspector]
    private bool mIsGray = true;

    public override Material material
    {
        get
        {
            if (!mIsGray)
            {
                return base.material;
            }

            var atlasRef = atlas;
            if (atlasRef == null)
            {
                return null;
            }

            Material retMat = null;
            // A missing entry leaves retMat null, so the material is built once per atlas with its
            // texture and reused afterwards.
            grayMatCache.TryGetValue(atlasRef, out retMat);
            if (retMat == null)
            {
                retMat = new Material(Shader.Find("Unlit/Transparent Grey"));
                retMat.mainTexture = atlasRef.texture;
                grayMatCache[atlasRef] = retMat;
            }

            return retMat;
        }
    }

    public bool IsGray
    {
        get
        {
            return mIsGray;
        }

        set
        {
            if (mIsGray != value)
            {
                mIsGray = value;
                // Removing the widget from its panel lets it be placed again under the material
                // the getter now returns.
                RemoveFromPanel();
            }
        }
    }
}
