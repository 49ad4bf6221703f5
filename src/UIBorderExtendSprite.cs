/*
 * Draws a sliced sprite and surrounds it with four flat quads reaching out to a WHOLE_WIDTH by
 * WHOLE_HEIGHT area centred on the widget's origin. OnFill builds texture rects inset by one pixel
 * and lets the base fill the sprite. It then calls FillRect for the left, top, bottom and right
 * strips, each tinted like the widget and sampling one texel of the sprite.
 */
using UnityEngine;

/// <summary>
/// Sliced sprite whose border colour is extended to fill the whole screen area.
/// </summary>
public class UIBorderExtendSprite : UISprite
{
    /// <summary>
    /// whole width.
    /// </summary>
    public int WHOLE_WIDTH = 1136;

    /// <summary>
    /// whole height.
    /// </summary>
    public int WHOLE_HEIGHT = 720;

    protected override void OnInit()
    {
        base.OnInit();
    }

    /// <summary>
    /// on fill.
    /// </summary>
    public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
    {
        Texture tex = mainTexture;

        if (tex == null)
        {
            return;
        }

        if (mSprite == null)
        {
            mSprite = atlas.GetSprite(spriteName);
        }

        if (mSprite == null)
        {
            return;
        }

        // Outer rect.
        Rect outerRect = new Rect(
            mSprite.x + 1, mSprite.y + 1,
            mSprite.width - 2, mSprite.height - 2);

        // Inner rect.
        Rect innerRect = new Rect(
            mSprite.x + mSprite.borderLeft + 1,
            mSprite.y + mSprite.borderTop + 1,
            mSprite.width - mSprite.borderLeft - mSprite.borderRight - 2,
            mSprite.height - mSprite.borderBottom - mSprite.borderTop - 2);

        outerRect = NGUIMath.ConvertToTexCoords(outerRect, tex.width, tex.height);
        innerRect = NGUIMath.ConvertToTexCoords(innerRect, tex.width, tex.height);

        // Counting before any fill lets onPostFill see the sprite and strip vertices this call
        // adds.
        int offset = verts.size;
        Fill(verts, uvs, cols, outerRect, innerRect);

        // The sample point sits 90% across and 90% up the outer rect, inside the border, so each
        // strip shows one border colour.
        var uv4solid = new Vector2(outerRect.xMax - outerRect.width * 0.1f, outerRect.yMax - outerRect.height * 0.1f);
        var drawingSize = drawingDimensions;
        // With the defaults, the left strip runs from x = -568 to the sprite's left edge over the
        // full height, -360 to 360, while the top and bottom strips span only the sprite's width.
        FillRect(verts, uvs, cols,
            new Vector4(-WHOLE_WIDTH * 0.5f, -WHOLE_HEIGHT * 0.5f, drawingSize.x, WHOLE_HEIGHT * 0.5f), uv4solid);
        FillRect(verts, uvs, cols,
            new Vector4(drawingSize.x, drawingSize.w, drawingSize.z, WHOLE_HEIGHT * 0.5f), uv4solid);
        FillRect(verts, uvs, cols,
            new Vector4(drawingSize.x, -WHOLE_HEIGHT * 0.5f, drawingSize.z, drawingSize.y), uv4solid);
        FillRect(verts, uvs, cols,
            new Vector4(drawingSize.z, -WHOLE_HEIGHT * 0.5f, WHOLE_WIDTH * 0.5f, WHOLE_HEIGHT * 0.5f), uv4solid);

        if (onPostFill != null)
        {
            onPostFill(this, offset, verts, uvs, cols);
        }
    }

    private void FillRect(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols,
        Vector4 dimension, Vector2 uv)
    {
        // dimension is read as left, bottom, right, top, and the corners go bottom-left, top-left,
        // top-right, bottom-right.
        verts.Add(new Vector3(dimension.x, dimension.y));
        verts.Add(new Vector3(dimension.x, dimension.w));
        verts.Add(new Vector3(dimension.z, dimension.w));
        verts.Add(new Vector3(dimension.z, dimension.y));

        uvs.Add(uv);
        uvs.Add(uv);
        uvs.Add(uv);
        uvs.Add(uv);

        Color col = color;
        col.a = finalAlpha;
        Color32 col32 = atlas.premultipliedAlpha ? NGUITools.ApplyPMA(col) : col;

        cols.Add(col32);
        cols.Add(col32);
        cols.Add(col32);
        cols.Add(col32);
    }
}
