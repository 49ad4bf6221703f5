/*
 * A UIWidget whose material is a public field; assigning a different one removes the widget from
 * its panel and marks it changed so it is drawn again.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UITex : UIWidget
{
    public Material mMaterial;
    public Shader mShader; 
    public override Material material 
    { 
        get 
        { 
            return mMaterial; 
        } 
        
        set 
        {
            if( mMaterial != value )
            {
                RemoveFromPanel();
                mMaterial = value;
                MarkAsChanged();
            }
        } 
    } 
}
