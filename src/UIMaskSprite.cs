/*
 * Draws an atlas sprite through a mask shader, stretching the mask texture over just the sprite's
 * region of the atlas. Without a mask it returns the atlas's own material. With a mask it builds
 * its own material once and recomputes the mask scale and offset whenever the atlas or sprite name
 * changes.
 */
using UnityEngine;

/// <summary>
/// referent:<see cref="UIImage"/>
/// </summary>
public class UIMaskSprite : UISprite
{
    public Texture mask;

    private Material mMat;
    private UIAtlas mLastAtlas;
    private string mLastSpriteName;

    public override Material material
    {
        get
        {
            if ( atlas == null ) return null;
            if ( mask == null ) return atlas.spriteMaterial;
            
            if ( mMat == null )
            {
                mMat = new Material( Shader.Find( "mask shader" ) );
                mMat.SetTexture( "_Mask", mask );
            }

            if ( mLastAtlas != atlas || mLastSpriteName != spriteName )
            {
                mMat.mainTexture = atlas.spriteMaterial.mainTexture;

                // retrieve the sprite info.
                mSprite = atlas.GetSprite( spriteName );
                // Returning before the last atlas and name are stored means a sprite that is not
                // found is looked up again on the next access.
                if ( mSprite == null ) return null;
                Rect carRect = new Rect( mSprite.x, mSprite.y, mSprite.width, mSprite.height );
                carRect = NGUIMath.ConvertToTexCoords( carRect, mMat.mainTexture.width, mMat.mainTexture.height );

                // get the scale.
                Vector2 scale = Vector2.zero;
                float maskTexWidth = atlas.texture.width;
                float maskTexHight = atlas.texture.height;

                UISpriteData spriteData = atlas.GetSprite( spriteName );
                // Scale is atlas size over sprite size, and the offset moves the sprite's UV
                // origin to zero, e.g. a 128-pixel-wide sprite at x 256 in a 1024 atlas gives
                // scale 8, UV x 0.25 and offset −2, so the mask spans 0 to 1 over the sprite.
                scale.x = maskTexWidth / ( spriteData.width );
                scale.y = maskTexHight / ( spriteData.height );

                mMat.SetTextureScale( "_Mask", scale );
                mMat.SetTextureOffset( "_Mask", new Vector2( -carRect.x * scale.x, -carRect.y * scale.y ) );

                mLastAtlas = atlas;
                mLastSpriteName = spriteName;
            }

            return mMat;
        }
    }
}
