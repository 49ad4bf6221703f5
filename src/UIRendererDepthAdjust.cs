/*
 * Gives child renderers the render queue of the NGUI draw call this widget falls into, so they
 * sort with the surrounding UI. The widget adds a degenerate quad with all four vertices at the
 * origin, so it joins a draw call without drawing visible pixels. FixedUpdate copies the draw
 * call's queue to every child renderer whenever that queue changes.
 */
using UnityEngine;

public class UIRendererDepthAdjust : UIWidget
{
    private Renderer[] mRenderers;
    private Material mMat;
    private int mLastQueue = -1;

    public void Refresh()
    {
        // Resetting the cached queue forces the next copy even when the queue is unchanged.
        mLastQueue = -1;
        FixedUpdate();
    }

    protected override void OnStart()
    {
        base.OnStart();
        mMat = new Material( Shader.Find( "Unlit/Transparent Colored" ) );
        // Renderers are gathered once, inactive ones included; renderers added later are not in
        // this array.
        mRenderers = GetComponentsInChildren<Renderer>(true);
    }

    public override void OnFill( BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols )
    {
        for ( int i = 0; i < 4; ++i )
        {
            verts.Add( Vector3.zero );
            uvs.Add( Vector3.zero );
            cols.Add( color );
        }
    }

    public override Material material
    {
        get
        {
            return mMat;
        }
    }

    protected virtual void Awake()
    {
        mWidth = 1;
        mHeight = 1;
        base.Awake();
    }

    public override int minWidth
    {
        get
        {
            return 0;
        }
    }

    public override int minHeight
    {
        get
        {
            return 0;
        }
    }

    private void FixedUpdate()
    {
        if ( drawCall == null ) return;
        int desiredQueue = drawCall.renderQueue;
        if ( mLastQueue != desiredQueue )
        {
            mLastQueue = desiredQueue;
            foreach ( Renderer r in mRenderers )
            {
                if ( r == null ) continue;
                // Reading Renderer.material gives each renderer its own material instance, so the
                // queue change does not affect shared materials.
                r.material.renderQueue = mLastQueue;
            }
        }
    }

    void OnDestroy()
    {
        if ( mMat != null )
        {
            NGUITools.Destroy( mMat );
            mMat = null;
            mRenderers = null;
        }
    }
}
