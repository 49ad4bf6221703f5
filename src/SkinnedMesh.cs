/*
 * Plays vertex animations baked by SkinnedMeshOptimizer on a plain MeshFilter rather than a
 * skinned renderer. Init fetches the baked container for a resource and sets an unlit shader and
 * the team texture. Play loads the clip's first frame plus the shared uv and triangles. Update
 * chooses a frame from elapsed time and the clip's wrap mode and swaps in that vertex array. Awake
 * must have added the mesh components, and the resource must have been processed and loaded before
 * Init and Play.
 */
using UnityEngine;

public class SkinnedMesh : MonoBehaviour
{
    public void Init(string resource, Army.Side side, Vector3 localScale)
    {
        mSkinnedMeshContainer = Singleton<SkinnedMeshOptimizer>.Instance.GetOptimizedSkinnedMesh(resource);

        gameObject.renderer.material.shader = Shader.Find("Mobile/Unlit (Supports Lightmap)");
        gameObject.renderer.receiveShadows = false;
        gameObject.renderer.castShadows = false;
        gameObject.renderer.useLightProbes = false;

        // Sides other than Blue and Red keep the material's existing texture.
        switch (side)
        {
            case Army.Side.Blue:
                gameObject.renderer.material.mainTexture = mSkinnedMeshContainer.materialSelector.BlueTexture;
                break;
            case Army.Side.Red:
                gameObject.renderer.material.mainTexture = mSkinnedMeshContainer.materialSelector.RedTexture;
                break;
            default:
                break;
        }
        this.gameObject.transform.localScale = localScale;
    }

    /// <summary>
    /// Playing the clip that is already running does nothing, so repeated calls don't restart it.
    /// Vertices are assigned before triangles so the indices fit the new vertex count. mLastIndex
    /// of -1 makes the next Update write a frame.
    /// </summary>
    public void Play(string animationName)
    {
        if (!IsAnimationExist(animationName))
        {
            return;
        }
        if (mCurAnimationName == animationName && mPlaying)
        {
            return;
        }
        mAnimationTime = 0;
        mMeshFilter.mesh.vertices = mSkinnedMeshContainer.animations[animationName].listVertices[0];
        mMeshFilter.mesh.uv = mSkinnedMeshContainer.uv;
        mMeshFilter.mesh.triangles = mSkinnedMeshContainer.triangles;
        mCurAnimationName = animationName;
        mLastIndex = -1;
        mPlaying = true;
    }

    public void Stop()
    {
        mPlaying = false;
    }

    public void SetSpeed(float speed)
    {
        mSpeed = speed;
        if (!mPause)
        {
            mOriSpeed = mSpeed;
        }
    }

    /// <summary>
    /// Pausing saves the current speed in mOriSpeed and sets speed to zero; unpausing restores the
    /// saved speed.
    /// </summary>
    public void Pause(bool pause)
    {
        mPause = pause;
        if (mPause)
        {
            mOriSpeed = mSpeed;
            SetSpeed(0f);
        }
        else
        {
            SetSpeed(mOriSpeed);
        }
    }

    public float GetDuration(string animationName)
    {
        if (mSkinnedMeshContainer.animations.ContainsKey(animationName))
        {
            return mSkinnedMeshContainer.animations[animationName].duration;
        }
        return 0;
    }

    public bool IsAnimationExist(string animationName)
    {
        return mSkinnedMeshContainer.animations.ContainsKey(animationName);
    }

    private void Awake()
    {
        mMeshFilter = gameObject.AddComponent<MeshFilter>();
        gameObject.AddComponent<MeshRenderer>();
    }

    private void Update()
    {
        if (!mPlaying)
        {
            return;
        }
        if (mCurAnimationName.Length == 0)
        {
            return;
        }
        // The frame is elapsed animation time divided by the 1/8 s sample step, truncated; for
        // example 0.3 s gives frame 2.
        var frame = (int)(mAnimationTime / Singleton<SkinnedMeshOptimizer>.Instance.SampleDuration);
        var container = mSkinnedMeshContainer.animations[mCurAnimationName];
        switch (container.wrapMode)
        {
            case WrapMode.Once:
            // ClampForever holds on the last sample but keeps playing, while Once also stops
            // below.
            case WrapMode.ClampForever:
            Utils.Clamp(ref frame, 0, container.listVertices.Count - 1);
            break;

            case WrapMode.Loop:
            case WrapMode.Default:
            frame %= container.listVertices.Count;
            break;

            // PingPong runs forward to the last sample, then back to the first.
            case WrapMode.PingPong:
            // With 5 samples the period is 8: frames 0 to 4 play forward, and frame 6 maps to
            // 8-6=2. A single sample gives period 0, which pins frame 0.
            int period = 2 * (container.listVertices.Count - 1);
            frame = period > 0 ? frame % period : 0;
            if (frame >= container.listVertices.Count)
            {
                frame = period - frame;
            }
            break;
        }
        // The vertex array is reassigned only when the frame index changes, which avoids repeated
        // uploads while time stays within one sample.
        if (mLastIndex != frame)
        {
            mMeshFilter.mesh.vertices = container.listVertices[frame];
        }
        mAnimationTime += Time.deltaTime * mSpeed;
        mLastIndex = frame;
        // A one-shot clip stops at its last sample, so playing it again restarts it.
        if (container.wrapMode == WrapMode.Once && frame == container.listVertices.Count - 1)
        {
            mPlaying = false;
        }
    }

    private string mCurAnimationName = string.Empty;
    private SkinnedMeshContainer mSkinnedMeshContainer = null;
    private MeshFilter mMeshFilter = null;
    private float mAnimationTime = 0;
    private int mLastIndex = -1;
    private float mSpeed = 1f;
    private bool mPlaying = false;
    private float mOriSpeed = 0;
    private bool mPause = false;
}
