/*
 * Bakes each model's skinned animations into per-frame vertex arrays so SkinnedMesh can replay
 * them without skinning. Process registers an empty SkinnedMeshContainer under the resource and
 * asks LoadMgr for the asset bundle. onLoaded instantiates the model and combines all its skinned
 * renderers into one mesh for uv and triangles. It then samples every animation at each
 * SampleDuration step and stores the combined vertices. The model copy is deactivated and kept
 * until Clear destroys it.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkinnedMeshOptimizer : Singleton<SkinnedMeshOptimizer>
{
    public float SampleDuration
    {
        // Baking and playback share this fixed 1/8 second step, so frame i means time i/8 in both.
        get { return 1.0f / 8.0f; }
    }

    public void Process(string resource)
    {
        // The container is registered before loading finishes, so GetOptimizedSkinnedMesh returns
        // it without animations until onLoaded runs. Processing the same resource again replaces
        // it.
        mDicSkinnedMesh[resource] = new SkinnedMeshContainer();
        SkinnedMeshContainer skinnedMeshContaine = mDicSkinnedMesh[resource];
        skinnedMeshContaine.resource = resource;
        LoadTask loadTask = new LoadTask();
        loadTask.resource = resource;
        loadTask.type = LoadTask.ResType.AssetBundle;
        loadTask.onLoaded = onLoaded;
        Singleton<LoadMgr>.Instance.Load(loadTask);
    }

    public SkinnedMeshContainer GetOptimizedSkinnedMesh(string resource)
    {
        if (mDicSkinnedMesh.ContainsKey(resource))
        {
            return mDicSkinnedMesh[resource];
        }
        return null;
    }

    public void Clear()
    {
        mDicSkinnedMesh.Clear();
        foreach (var goModel in mSetOriginModels)
        {
            UnityEngine.Object.Destroy(goModel);
        }
        mSetOriginModels.Clear();
    }

    private void onLoaded(string resource, System.Object obj, object context)
    {
        var assetBundle = obj as AssetBundle;
        // If the load did not produce an AssetBundle, the registered container stays empty.
        if (!assetBundle)
        {
            return;
        }
        var goModel = UnityEngine.Object.Instantiate(assetBundle.mainAsset as GameObject) as GameObject;
        goModel.transform.position = Vector3.zero;
        goModel.transform.rotation = Quaternion.identity;

        SkinnedMeshContainer dicMesh = mDicSkinnedMesh[resource];
        dicMesh.materialSelector = goModel.GetComponent<RoleMaterialSelector>();

        // Each renderer is baked in its current pose and placed by its world matrix. The same
        // renderer order is reused for every sample, so vertex order always lines up with these uv
        // and triangles.
        var skinnedMeshRenderer = goModel.GetComponentsInChildren<SkinnedMeshRenderer>();
        var combinedMesh = new Mesh();
        var combine = new CombineInstance[skinnedMeshRenderer.Length];
        for (int i = 0; i < combine.Length; i++)
        {
            combine[i].mesh = new Mesh();
            skinnedMeshRenderer[i].BakeMesh(combine[i].mesh);
            combine[i].transform = skinnedMeshRenderer[i].transform.localToWorldMatrix;
        }
        combinedMesh.CombineMeshes(combine);
        combinedMesh.RecalculateNormals();
        dicMesh.uv = combinedMesh.uv;
        dicMesh.triangles = combinedMesh.triangles;

        var modelAnimation = goModel.animation as Animation;
        modelAnimation.Stop();
        // States are collected first so the baking loop walks a fixed snapshot instead of the
        // Animation it keeps playing and stopping.
        List<AnimationState> listState = new List<AnimationState>();
        foreach (AnimationState state in modelAnimation)
        {
            listState.Add(state);
        }
        foreach (AnimationState state in listState)
        {
            dicMesh.animations[state.name] = new AnimationContainer();
            AnimationContainer aniCon = dicMesh.animations[state.name];
            aniCon.animationName = state.name;
            aniCon.wrapMode = state.wrapMode;
            aniCon.duration = state.length;

            modelAnimation.Play(state.name);
            // Samples at 0, 0.125, 0.25 and so on, up to the clip length inclusive; a 1.0 s clip
            // gives 9 frames.
            for (float time = 0; time <= state.length; time += SampleDuration)
            {
                state.time = time;
                modelAnimation.Sample();
                combinedMesh.Clear();
                for (int i = 0; i < combine.Length; i++)
                {
                    combine[i].mesh.Clear();
                    skinnedMeshRenderer[i].BakeMesh(combine[i].mesh);
                    combine[i].transform = skinnedMeshRenderer[i].transform.localToWorldMatrix;
                }
                combinedMesh.CombineMeshes(combine);
                // Mesh.vertices returns a new array on each read, so every stored frame is its own
                // copy.
                aniCon.listVertices.Add(combinedMesh.vertices);
            }
            modelAnimation.Stop();
        }
        goModel.SetActive(false);
        mSetOriginModels.Add(goModel);
    }

    private readonly Dictionary<string, SkinnedMeshContainer> mDicSkinnedMesh = new Dictionary<string, SkinnedMeshContainer>();
    private readonly HashSet<GameObject> mSetOriginModels = new HashSet<GameObject>();
}

/// <summary>
/// Baked data for one resource: uv and triangles are shared by every frame, and animations maps
/// clip names to their frames.
/// </summary>
public class SkinnedMeshContainer
{
    public Dictionary<string, AnimationContainer> animations = new Dictionary<string, AnimationContainer>();
    public Vector2[] uv;
    public int[] triangles;
    public string resource;
    public RoleMaterialSelector materialSelector;
}

/// <summary>
/// listVertices[i] holds the vertices at time i times SampleDuration; duration is the clip length
/// in seconds.
/// </summary>
public class AnimationContainer
{
    public string animationName;
    public WrapMode wrapMode;
    public float duration;
    public List<Vector3[]> listVertices = new List<Vector3[]>();
}
