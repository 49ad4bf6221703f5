/*
 * Component that loads a texture through LoadMgr with caching on when it starts, and shows it by
 * replacing its UITexture. SetPath stores a path and, once Start has run, begins another load; an
 * optional callback then receives callBackGameObject.
 */
using UnityEngine;

public class Picture : MonoBehaviour
{
	public string path;
	private bool mStarted = false;
	public delegate void LoadedCallback(GameObject gObj);
	public LoadedCallback callback;
	public GameObject callBackGameObject;
	public void SetPath(string path,GameObject gObj = null)
	{
		this.path = path;
		this.callBackGameObject = gObj;
		// Before Start has run, the path is only stored, because Start will load it.
		if (mStarted)
		{
			this.Start();
		}
	}
	
	public static GameObject Create(string path)
	{
		GameObject gObj = new GameObject("picture");
		gObj.transform.localPosition = new Vector3(0, 0, 0);
		gObj.transform.localScale = Vector3.one;
		Picture pic = gObj.AddComponent<Picture>();
		pic.SetPath(path,null);
		return gObj;
	}
	
	void Start()
	{
		mStarted = true;
		// A null or empty path loads nothing.
		if (!string.IsNullOrEmpty(path))
		{
			LoadTask lt = new LoadTask();
			lt.resource = path;
			lt.type = LoadTask.ResType.Texture;
			lt.onLoaded = OnTextureLoaded;
			lt.onError = OnTextureLoadError;
			lt.cache = true;
			LoadMgr.Instance.Load(lt);
		}
	}
	
	void OnTextureLoaded(string strPath,object ab,object context)
	{
		Texture2D tex = ab as Texture2D;
		UITexture t = this.gameObject.GetComponent<UITexture>();
		// Each time, the old UITexture is destroyed and a new one is added with a fresh material
		// from the Unlit/Transparent Colored shader; MakePixelPerfect then sizes it to the
		// texture.
		DestroyImmediate(t);
		t = this.gameObject.AddComponent<UITexture>();
		t.material = new Material(Shader.Find("Unlit/Transparent Colored"));
		t.material.mainTexture = tex;
		t.MakePixelPerfect();
		// Runs only when both the callback and callBackGameObject are set; SetPath sets the object
		// but never the callback.
		if (callback != null && callBackGameObject != null)
		{
			callback(callBackGameObject);
		}
	}
	
	void OnTextureLoadError(string strPath,string strError,object context)
	{
		Debug.LogError("[picture]load picture " + path + " failed.");
	}
}
