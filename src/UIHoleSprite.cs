/*
 * Draws a sliced sprite surrounded by flat filler quads that reach MAX_SIZE in every direction,
 * and keeps four box colliders around it. Everything outside the sprite's drawing rectangle is
 * covered and blocks touches, while the inside stays open. OnFill builds the geometry as the
 * border-extending sprite does. UpdateColliders, hooked to onChange, repositions the colliders
 * whenever the widget changes.
 */
using UnityEngine;

/// <summary>
/// Hole sprite which can used to build some hole UI.
/// </summary>
public class UIHoleSprite : UISprite
{
    private const float MAX_SIZE = 10000f;
    private const float HALF_MAX_SIZE = 5000f;

    protected override void OnInit()
    {
        base.OnInit();
        // Plain assignment replaces any onChange handler already set.
        onChange = UpdateColliders;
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

        int offset = verts.size;
        Fill(verts, uvs, cols, outerRect, innerRect);

        // Sampling 90% across and up the outer rect picks a border texel, so the fillers match the
        // border colour.
        var uv4solid = new Vector2(outerRect.xMax - outerRect.width * 0.1f, outerRect.yMax - outerRect.height * 0.1f);
        var drawingSize = drawingDimensions;
        FillRect(verts, uvs, cols,
            new Vector4(-MAX_SIZE, -MAX_SIZE, drawingSize.x, MAX_SIZE), uv4solid);
        FillRect(verts, uvs, cols,
            new Vector4(drawingSize.x, drawingSize.w, drawingSize.z, MAX_SIZE), uv4solid);
        FillRect(verts, uvs, cols,
            new Vector4(drawingSize.x, -MAX_SIZE, drawingSize.z, drawingSize.y), uv4solid);
        FillRect(verts, uvs, cols,
            new Vector4(drawingSize.z, -MAX_SIZE, MAX_SIZE, MAX_SIZE), uv4solid);

        if (onPostFill != null)
        {
            onPostFill(this, offset, verts, uvs, cols);
        }
    }

    private void FillRect(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols,
        Vector4 dimension, Vector2 uv)
    {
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

    private void UpdateColliders()
    {
        var drawingSize = drawingDimensions;
        var colliders = GetComponents<BoxCollider>();
        // Only missing colliders are added. With more than four, the first four are reused and the
        // rest are left untouched.
        if (colliders.Length < 4)
        {
            for (int i = colliders.Length; i < 4; i++)
            {
                gameObject.AddComponent<BoxCollider>();
            }
            colliders = GetComponents<BoxCollider>();
        }

        var col = colliders[0];
        col.size = new Vector3(MAX_SIZE, MAX_SIZE, 1f);
        // Each box is 10000 wide, so a centre 5000 beyond an edge puts its inner face on that
        // edge: with drawingSize.x = -100, the left box spans -10100 to -100.
        col.center = new Vector3(-HALF_MAX_SIZE + drawingSize.x, 0f, 0f);

        col = colliders[1];
        col.size = new Vector3(MAX_SIZE, MAX_SIZE, 1f);
        // The top and bottom boxes are centred on x = 0 and the side boxes on y = 0, so each
        // covers -5000 to 5000 along its edge.
        col.center = new Vector3(0, HALF_MAX_SIZE + drawingSize.w, 0f);

        col = colliders[2];
        col.size = new Vector3(MAX_SIZE, MAX_SIZE, 1f);
        col.center = new Vector3(HALF_MAX_SIZE + drawingSize.z, 0f, 0f);

        col = colliders[3];
        col.size = new Vector3(MAX_SIZE, MAX_SIZE, 1f);
        col.center = new Vector3(0f, -HALF_MAX_SIZE + drawingSize.y, 0f);
    }
}
