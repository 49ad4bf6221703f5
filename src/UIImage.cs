/*
 * Displays one whole texture, loaded asynchronously by path, as a single quad widget, optionally
 * through a grey or mask shader. SetImagePath is the entry point: it moves a per-path reference
 * count from the old path to the new one, then SetPath finds or creates a shared material and
 * requests the texture if that material has none yet. Without a mask the material is keyed by path
 * and grey flag; with a mask it is keyed by path alone. OnTextureLoaded stores the texture in a
 * 20-entry static cache, fills the shared material and adopts it if the widget still wants that
 * path and grey state. The cache's removal callback checks the reference counts before destroying
 * a texture.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// referent:<see cref="UISprite"/>
/// </summary>
public class UIImage : UIWidget
{
    /// <summary>
    /// When set before a path is applied, materials come from the mask cache, keyed by path only,
    /// with this texture bound as _Mask.
    /// </summary>
    public Texture mask;

    private Material mMat;
    private string mPath = string.Empty;
    private bool mGrey;

    /// <summary>
    /// Shared by all instances: one material per path and grey flag, so images with the same path
    /// and grey state draw with the same material.
    /// </summary>
    private static readonly Dictionary<KeyValuePair<string, bool>, Material> cachedMaterials =
        new Dictionary<KeyValuePair<string, bool>, Material>();
    private static readonly Dictionary<string, Material> maskCachedMaterials =
        new Dictionary<string, Material>();
    /// <summary>
    /// Loaded textures keyed by path; removals go through OnRemoveCacheEntry, registered in the
    /// static constructor.
    /// </summary>
    private static readonly LRU<string, Texture2D> picCache =
        new LRU<string, Texture2D>(20);
    /// <summary>
    /// Number of live UIImage instances currently set to each path; an entry is removed when its
    /// count reaches zero.
    /// </summary>
    private static readonly Dictionary<string, int> referenced = new Dictionary<string, int>();

    static UIImage()
    {
        picCache.onRemoveEntry = OnRemoveCacheEntry;
    }

    protected override void OnStart()
    {
        base.OnStart();

        // A scale other than one is turned into the widget size, e.g. a local scale of (200, 100,
        // 1) becomes width 200 and height 100, with x and y scale reset to 1, so the quad is sized
        // by width and height rather than by the transform.
        Vector3 localScale = transform.localScale;
        if (localScale.x != 1f || localScale.y != 1f)
        {
            width = (int)localScale.x;
            height = (int)localScale.y;
            localScale.x = 1f;
            localScale.y = 1f;
            transform.localScale = localScale;
        }
    }

    public override void OnFill( BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols )
    {
        Color tc = color;
        tc.a *= panel.alpha;
        Color32 c32 = tc;
       
        // One quad with corners (x,y), (x,w), (z,w), (z,y), UVs covering the whole texture, and
        // the colour's alpha scaled by the panel alpha.
        Vector4 v = drawingDimensions;
        verts.Add(new Vector3(v.x, v.y));
        verts.Add(new Vector3(v.x, v.w));
        verts.Add(new Vector3(v.z, v.w));
        verts.Add(new Vector3(v.z, v.y));

        uvs.Add(new Vector2(0, 0));
        uvs.Add(new Vector2(0, 1));
        uvs.Add(new Vector2(1, 1));
        uvs.Add(new Vector2(1, 0));

        cols.Add(c32);
        cols.Add(c32);
        cols.Add(c32);
        cols.Add(c32);
    }

    /// <summary>
    /// Calculate the dimensions used to draw the sprite.
    /// </summary>

    Vector4 drawingDimensions
    {
        get
        {
            Texture tex = mainTexture;

            // Without a texture, the widget's own size is used as the outer rect.
            Rect outer = tex != null ?
                new Rect(0f, 0f, tex.width, tex.height)
                : new Rect(0f, 0f, mWidth, mHeight );
            Vector2 pv = this.pivotOffset;

            int x = Mathf.RoundToInt(outer.width);
            int y = Mathf.RoundToInt(outer.height);
            // Odd pixel sizes are rounded up to even and the far edge pulled in by the ratio, e.g.
            // a 101-pixel texture gives 101/102 ≈ 0.99 of the width; an even size gives exactly 1.
            float dx = ((x & 1) == 0 ? x : x + 1);
            float dy = ((y & 1) == 0 ? y : y + 1);

            Vector4 br = new Vector4(0f, 0f, x / dx, y / dy );
            // Subtracting the pivot and scaling by the widget size maps to local coordinates, e.g.
            // a centre pivot (0.5, 0.5) with width 200 gives x from -100 to 100.
            br.x -= pv.x; br.z -= pv.x;
            br.y -= pv.y; br.w -= pv.y;
            br.x *= mWidth; br.z *= mWidth;
            br.y *= mHeight; br.w *= mHeight;
            return br;
        }
    }

    public string Path
    {
        get
        {
            return mPath;
        }
    }

    /// <summary>
    /// Changing only the grey flag still runs the swap; the old and new paths are then equal, so
    /// ReduceRef and AddRef cancel out.
    /// </summary>
    public void SetImagePath( string path, bool grey )
    {
        if ( path != mPath || mGrey != grey )
        {
            mGrey = grey;
            // The old path is released before the new one is counted; both calls ignore an empty
            // path.
            ReduceRef( mPath );
            mPath = path;
            AddRef( path );
            SetPath( path );
        }
    }

    private void SetPath( string path )
    {
        if ( !string.IsNullOrEmpty( path ) )
        {
            Material mat;

            // Masked materials are keyed by path alone, so the grey flag has no effect on them.
            if ( mask == null )
            {
                KeyValuePair<string, bool> key = new KeyValuePair<string, bool>( path, mGrey );

                if ( !cachedMaterials.TryGetValue( key, out mat ) )
                {
                    if ( !mGrey )
                    {
                        mat = new Material( Shader.Find( "Unlit/Transparent Colored" ) );
                    }
                    else
                    {
                        mat = new Material( Shader.Find( "Unlit/Transparent Grey" ) );
                    }
                    
                    cachedMaterials.Add( key, mat );
                }
            }
            else
            {
                if ( !maskCachedMaterials.TryGetValue( path, out mat ) )
                {
                    mat = new Material( Shader.Find( "mask shader" ) );
                    mat.SetTexture( "_Mask", mask );
                    maskCachedMaterials.Add( path, mat );
                }
            }
            // A material that already holds its texture is adopted at once; otherwise the load
            // callback carries the grey flag as context so a stale result can be recognised.
            if ( mat.mainTexture != null )
            {
                // Update the material and widget
                mMat = mat;
                NotifyChanged();

                return;
            }
            else
            {
                // Start loading the material
                LoadTask task = new LoadTask();
                task.resource = path;
                task.type = LoadTask.ResType.AssetBundle;
                task.onLoaded = OnTextureLoaded;
                task.onError = OnTextureLoadError;
                task.context = mGrey;

                Singleton<LoadMgr>.Instance.Load( task );
            }
        }
        else
        {
            // A null or empty path clears the material, so material returns null.
            mMat = null;
            NotifyChanged();
        }
    }

    void OnDestroy()
    {
        // The count is dropped first; SetPath with an empty string only clears the material and
        // does not touch the counts again.
        ReduceRef( mPath );
        if ( !string.IsNullOrEmpty( mPath ) )
        {
            SetPath( string.Empty );
        }
    }

    /// <summary>
    /// Changes are signalled by taking the widget out of its panel.
    /// </summary>
    private void NotifyChanged()
    {
        RemoveFromPanel();
    }

    private void OnTextureLoaded( string strPath, object ab, object context )
    {
        Texture2D texture;

        // Get the loaded texture and check if the material is still in use
        if ( !picCache.TryGetValue( strPath, out texture ) )
        {
            texture = ( ( AssetBundle )ab ).mainAsset as Texture2D;
            picCache.Set( strPath, texture );
        }
        // A result for an older path or grey state is dropped here, but only after it has been
        // cached.
        if ( mPath != strPath || ( bool )context != mGrey ) return;

        Material mat;
        if ( mask == null )
        {
            KeyValuePair<string, bool> key = new KeyValuePair<string, bool>( strPath, (bool)context );
            // The material found is the shared one, so setting its texture also serves every other
            // image with the same key.
            cachedMaterials.TryGetValue( key, out mat );
        }
        else
        {
            maskCachedMaterials.TryGetValue( strPath, out mat );
        }
        
        // See if we're still using this material
        if (mat != null)  mat.mainTexture = texture;

        // Update the widget
        mMat = mat;
        NotifyChanged();
        
    }

    private void OnTextureLoadError( string strPath, string strError, object context )
    {
        Debug.LogError( "[UIImage]load image " + mPath + " failed." );
    }

    // 覆盖父类的material属性
    public override Material material
    {
        get
        {
            return mMat;
        }
    }

    /// <summary>
    /// Returns false, destroying nothing, while some image still references the path; otherwise the
    /// texture is destroyed, with asset destruction allowed, and the loaded resource is released.
    /// </summary>
    private static bool OnRemoveCacheEntry(string path, Texture2D texture)
    {
        if (CheckRef(path)) return false;
        DestroyImmediate(texture, true);
        Singleton<LoadMgr>.Instance.ReleaseResource(path);
        return true;
    }

    private static void AddRef(string path)
    {
        if (string.IsNullOrEmpty(path)) return;

        int count = 0;
        if (referenced.TryGetValue(path, out count))
        {
            referenced[path] = count + 1;
        }
        else
        {
            referenced.Add(path, 1);
        }
    }

    private static void ReduceRef(string path)
    {
        if (string.IsNullOrEmpty(path)) return;

        // A path with no entry is logged as an error and left alone, so counts never go negative.
        int count = 0;
        if (!referenced.TryGetValue(path, out count))
        {
            Debug.LogError("[UIImage]reduce ref not exist:path=" + path);
            return;
        }
        --count;
        if (count <= 0)
        {
            referenced.Remove(path);
        }
        else
        {
            referenced[path] = count;
        }
    }

    private static bool CheckRef(string path)
    {
        // A path with no entry leaves count at zero and reads as unreferenced.
        int count = 0;
        referenced.TryGetValue(path, out count);
        return count > 0;
    }
}
