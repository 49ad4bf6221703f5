/*
 * Queues resource loads and runs each one as a coroutine, using Unity's WWW for files and URLs and
 * LoadLevelAsync for scenes, then passes the result to each task's callbacks. Load() first checks
 * the request against an LRU cache of finished tasks. It then checks a per-key list of duplicate
 * requests already in flight, and otherwise adds the task to a queue. Update() must be called each
 * frame to start queued work under two concurrency caps. Keys pair the resource path with its
 * LoadFrom, so one path loaded from two sources is held twice. A separate group list tracks
 * weighted progress over a set of tasks.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// LoadMgr 资源下载和管理.
/// </summary>
public class LoadMgr : Singleton<LoadMgr>
{
	/// <summary>
	/// Update() compares these caps against counts that Counter raises while each load() coroutine
	/// runs; URL downloads have their own cap of 3.
	/// </summary>
	private const int MAX_TASK_LOCAL = 1000;//同时处理加载的最大任务数
	private const int MAX_TASK_URI = 3;		//同时处理URI加载的最大任务数
	/// <summary>
	/// Once mListCache holds more than this many keys, updateCache evicts the oldest.
	/// </summary>
	private const int MAX_CACHE_COUNT = 40;	//缓存最大数
	public Utils.VoidDelegate OnGroupLoadFinished;
	private int mLoadingNumLocal;		//当前加载本地内容数量
	private int mLoadingNumUri;
	#region LoadGropu
	
	/// <summary>
	/// Holds tasks added by AddGroupLoad until ClearLoadGroup, so finished tasks still count toward
	/// group progress and completion.
	/// </summary>
	private readonly List<LoadTask> mListLoadGroup = new List<LoadTask>();
	#endregion
	#region cache
	/// <summary>
	/// Keys are ordered from oldest use to newest; a cache hit or a repeated load moves its key to
	/// the end, so eviction from the front removes the least recently used entry.
	/// </summary>
	static private readonly LinkedList<KeyValuePair<string,LoadTask.LoadFrom>> mListCache = new LinkedList<KeyValuePair<string,LoadTask.LoadFrom>>();//缓存
	static private readonly Dictionary<KeyValuePair<string,LoadTask.LoadFrom>,LoadTask> mDicLoadedData = new Dictionary<KeyValuePair<string,LoadTask.LoadFrom>, LoadTask>();//已加载的资源
	#endregion
	/// <summary>
	/// Maps a key to the extra requests that arrived while its first request was loading; the first
	/// task itself is not in the list. The entry survives a cached success, which is why Load
	/// checks mDicLoadedData first.
	/// </summary>
	static private readonly Dictionary<KeyValuePair<string,LoadTask.LoadFrom>,List<LoadTask>> mDicIsGoingToLoad = new Dictionary<KeyValuePair<string, LoadTask.LoadFrom>, List<LoadTask>>();//正在加载的资源
	static private readonly LinkedList<LoadTask> mListIsGoingToLoadLocal = new LinkedList<LoadTask>();	//排队等候加载的资源
	static private readonly LinkedList<LoadTask> mListIsGoingToLoadUri = new LinkedList<LoadTask>();
	/// <summary>
	/// Init this instance.
	/// </summary>
	public void Init()
	{
		mLoadingNumLocal = 0;
		mLoadingNumUri = 0;
	}
	
	/// <summary>
	/// Release this instance.
	/// </summary>
	public void Release()
	{
		//do nothing
	}
	
	/// <summary>
	/// Load the specified loadTask.
	/// </summary>
	/// <param name='loadTask'>
	/// Load task.
	/// </param>
	public void Load(LoadTask loadTask)
	{
		// Only one leading '/' is stripped, and the task still loads after the error is logged.
		if (loadTask.resource[0] == '/')
		{
			Debug.LogError("resource path's first character must not be '/'.");
			loadTask.resource = loadTask.resource.Substring(1);
		}
		// Scenes skip caching and duplicate merging, so two requests for one scene load it twice.
		if (loadTask.type == LoadTask.ResType.Scene)
		{//场景单独处理
			mListIsGoingToLoadLocal.AddLast(loadTask);
			return;
		}
		KeyValuePair<string,LoadTask.LoadFrom> key = new KeyValuePair<string, LoadTask.LoadFrom>(loadTask.resource,loadTask.loadFrom);
		// A hit completes the task inside this call: onLoaded runs with the cached task's data,
		// and no onStart or onEnd is raised.
		if (mDicLoadedData.ContainsKey(key))
		{//之前已经加载成功过
			mListCache.Remove(mListCache.Find(key));
			mListCache.AddLast(key);
			LoadTask loadedLoadTask = mDicLoadedData[key];
			if (loadedLoadTask != null)
			{
				if (loadTask.onLoaded != null)
				{
					loadTask.onLoaded(loadTask.resource,loadedLoadTask.data,loadTask.context);
				}
				loadTask.progress = 1.0f;
				loadTask.finished = true;
				return;
			}
		}
		// A duplicate request gets no load of its own; load() of the first request replays
		// onStart, onEnd, onLoaded or onError on it, with the shared loader and data.
		if (mDicIsGoingToLoad.ContainsKey(key))
		{//正在加载，则将等待队列加入其中
			List<LoadTask> loadWaitList = mDicIsGoingToLoad[key];
			loadWaitList.Add(loadTask);
			return;
		}
		else
		{//其它情况，之前没加载，也没加载队列中
			// Creating the empty list here marks the key as in flight, and load() then reads it
			// without a lookup check.
			mDicIsGoingToLoad[key] = new List<LoadTask>();
			if (loadTask.type == LoadTask.ResType.URLText || loadTask.type == LoadTask.ResType.URLBinary)
			{
				mListIsGoingToLoadUri.AddLast(loadTask);
			}
			else
			{
				mListIsGoingToLoadLocal.AddLast(loadTask);
			}
		}
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	public void Update()
	{
		// Starts as many queued tasks as the caps allow, oldest first; the rest wait for a later
		// Update call.
		while (mLoadingNumLocal < MAX_TASK_LOCAL && mListIsGoingToLoadLocal.Count > 0)
		{
			Utils.StartConroutine(load(mListIsGoingToLoadLocal.First.Value));
			mListIsGoingToLoadLocal.RemoveFirst();
		}
		
		while (mLoadingNumUri < MAX_TASK_URI && mListIsGoingToLoadUri.Count > 0)
		{
			Utils.StartConroutine(load(mListIsGoingToLoadUri.First.Value));
			mListIsGoingToLoadUri.RemoveFirst();
		}
	}
	/// <summary>
	/// Holds one slot of the matching cap, given back when load() ends.
	/// </summary>
	private sealed class Counter : System.IDisposable
	{
		private LoadTask mLoadTask;
		/// <summary>
		/// Raises the URL count for URLText and URLBinary tasks and the local count for every other
		/// type, scenes included; Dispose lowers the same count.
		/// </summary>
		public Counter(LoadTask loadTask)
		{
			mLoadTask = loadTask;
			if (mLoadTask.type == LoadTask.ResType.URLBinary || mLoadTask.type == LoadTask.ResType.URLText)
			{
				LoadMgr.Instance.mLoadingNumUri++;
			}
			else
			{
				LoadMgr.Instance.mLoadingNumLocal++;
			}
		}
		public void Dispose()
		{
			if (mLoadTask.type == LoadTask.ResType.URLBinary || mLoadTask.type == LoadTask.ResType.URLText)
			{
				LoadMgr.Instance.mLoadingNumUri--;
			}
			else
			{
				LoadMgr.Instance.mLoadingNumLocal--;
			}
		}
	}
	/// <summary>
	/// Performs one load and passes its outcome on to the waiting duplicates. The using declaration
	/// frees the cap slot when the iterator ends, including the early yield break on error.
	/// </summary>
	private IEnumerator load(LoadTask loadTask)
	{
		using Counter counter = new Counter(loadTask);
		//fullpath
		if (loadTask.type != LoadTask.ResType.Scene)
		{
			string fullpath = string.Empty;
			if (loadTask.type != LoadTask.ResType.URLText && loadTask.type != LoadTask.ResType.URLBinary)
			{
				// Auto uses the GetWWWDataLocalFilePath path when File.Exists finds the file at
				// GetDataLocalFilePath, and otherwise falls back to GetWWWLocalFilePath; URL types
				// use the resource string unchanged.
				if (loadTask.loadFrom == LoadTask.LoadFrom.Auto)
				{
					string dataPath = Utils.GetDataLocalFilePath(loadTask.resource);
					if (File.Exists(dataPath))
					{
						fullpath = Utils.GetWWWDataLocalFilePath(loadTask.resource);
					}
					else
					{
						fullpath = Utils.GetWWWLocalFilePath(loadTask.resource);
					}
				}
				else if (loadTask.loadFrom == LoadTask.LoadFrom.Inside)
				{
					fullpath = Utils.GetWWWLocalFilePath(loadTask.resource);
				}
				else if (loadTask.loadFrom == LoadTask.LoadFrom.Outside)
				{
					fullpath = Utils.GetWWWDataLocalFilePath(loadTask.resource);
				}
			}
			else
			{
				fullpath = loadTask.resource;
			}
			
			WWW www;
			www = new WWW(fullpath);
			KeyValuePair<string,LoadTask.LoadFrom> key = new KeyValuePair<string, LoadTask.LoadFrom>(loadTask.resource,loadTask.loadFrom);//dictionary key
			List<LoadTask> listLoadTask = mDicIsGoingToLoad[key];//队列
			loadTask.loader = www;
			if (loadTask.onStart!=null)
			{
				loadTask.onStart(loadTask.resource,loadTask.loader,loadTask.type);
			}
			foreach (LoadTask lt in listLoadTask)
			{
				if (lt.onStart!=null)
				{
					lt.onStart(lt.resource,loadTask.loader,lt.type);
				}
			}
			// Only the first task's progress follows the download; waiting tasks keep their old
			// progress until the end.
			while (!www.isDone)
			{
				loadTask.progress = www.progress;
				yield return true;
			}
			// On failure, every task, first and waiting, is marked finished with success false and
			// progress 0, then gets onEnd and then onError. Removing the key from both tables lets
			// the next Load of that key start over.
			if (www.error != null)
			{
				//加载失败
				Debug.LogError(fullpath + " " + www.error);
				loadTask.progress = 0f;
				loadTask.finished = true;
				loadTask.success = false;
				if (loadTask.onEnd != null)
				{
					loadTask.onEnd(loadTask.resource,loadTask.loader,loadTask.type);
				}
				foreach (LoadTask lt in listLoadTask)
				{
					lt.progress = 0f;
					lt.finished = true;
					lt.success = false;
					if (lt.onEnd != null)
					{
						lt.onEnd(lt.resource,loadTask.loader,lt.type);
					}
				}
				
				if (loadTask.onError != null)
				{
					loadTask.onError(loadTask.resource,www.error,loadTask.context);
				}
				foreach (LoadTask lt in listLoadTask)
				{
					if (lt.onError != null)
					{
						lt.onError(lt.resource,www.error,lt.context);
					}
				}
				
				mDicIsGoingToLoad.Remove(key);
				mListCache.Remove(key);
				// Returning here skips the group check, so a failed load never raises
				// OnGroupLoadFinished.
				yield break;
			}
			
			//返回结果
			switch (loadTask.type)
			{
			// Waiting tasks receive this same data object in their onLoaded.
			case LoadTask.ResType.AssetBundle:
				loadTask.data = www.assetBundle;
				break;
			case LoadTask.ResType.Binary:
				loadTask.data = www.bytes;
				break;
			case LoadTask.ResType.Texture:
				loadTask.data = www.texture;
				break;
			case LoadTask.ResType.AudioClip:
				loadTask.data = www.GetAudioClip(false, true);
				break;
			case LoadTask.ResType.URLText:
				loadTask.data = www.text;
				break;
			case LoadTask.ResType.URLBinary:
				loadTask.data = www.bytes;
				break;
			case LoadTask.ResType.Text:
				loadTask.data = www.text;
				break;
			}
			loadTask.progress = 1.0f;
			loadTask.finished = true;
			if (loadTask.onEnd != null)
			{
				loadTask.onEnd(loadTask.resource,loadTask.loader,loadTask.type);
			}
			foreach (LoadTask lt in listLoadTask)
			{
				lt.progress = 1.0f;
				lt.finished = true;
				if (lt.onEnd != null)
				{
					lt.onEnd(lt.resource,loadTask.loader,lt.type);
				}
			}
			
			if (loadTask.onLoaded != null)
			{
				loadTask.onLoaded(loadTask.resource,loadTask.data,loadTask.context);
			}
			foreach (LoadTask lt in listLoadTask)
			{
				if (lt.onLoaded != null)
				{
					lt.onLoaded(lt.resource,loadTask.data,lt.context);
				}
			}
			
			// Runs after all callbacks, so a non-cached AssetBundle is still loaded while onLoaded
			// runs and is unloaded right after.
			updateCache(loadTask);
		}
		else
		{
			// Scenes have no onError path and report onLoaded with null data.
			Application.backgroundLoadingPriority = ThreadPriority.BelowNormal;
			AsyncOperation asyn = Application.LoadLevelAsync(loadTask.resource);
			loadTask.loader = asyn;
			if (loadTask.onStart!=null)
			{
				loadTask.onStart(loadTask.resource,loadTask.loader,loadTask.type);
			}
			while (!asyn.isDone)
			{
				loadTask.progress = asyn.progress;
				yield return true;
			}
			// Waits one extra frame after isDone before the task is marked finished.
			yield return true;
			loadTask.progress = 1.0f;
			loadTask.finished = true;
			if (loadTask.onEnd != null)
			{
				loadTask.onEnd(loadTask.resource,loadTask.loader,loadTask.type);
			}
			if (loadTask.onLoaded != null)
			{
				loadTask.onLoaded(loadTask.resource,null,loadTask.context);
			}
		}
		// Checked after each successful load; an empty group counts as finished, so any such load
		// raises the event when no group tasks were added.
		if (OnGroupLoadFinished!=null && isGroupLoadFinished())
		{
			OnGroupLoadFinished();
		}
	}
	/// <summary>
	/// Stores a finished task in the LRU cache when cache is set; otherwise drops its in-flight
	/// entry and, for bundles, unloads it.
	/// </summary>
	private void updateCache(LoadTask loadTask)
	{
		KeyValuePair<string,LoadTask.LoadFrom> key = new KeyValuePair<string, LoadTask.LoadFrom>(loadTask.resource,loadTask.loadFrom);
		if (loadTask.cache)
		{//缓存资源
			if (mDicLoadedData.ContainsKey(key))
			{
				mListCache.Remove(mListCache.Find(key));
				mListCache.AddLast(key);
				Debug.LogError("" + loadTask.resource + " is loaded, but it is loaded again.");
			}
			else
			{
				mDicLoadedData[key] = loadTask;
				mListCache.AddLast(key);
				// Example: adding the 41st key gives nOver = 41 - 40 = 1, so the single oldest key
				// is evicted.
				int nOver = mListCache.Count-MAX_CACHE_COUNT;
				if (nOver > 0)
				{//清楚过旧缓存
					for (int i=0;i<nOver;i++)
					{
						KeyValuePair<string,LoadTask.LoadFrom> overKey = mListCache.First.Value;
						LoadTask oldTask = mDicLoadedData[overKey];
						if (oldTask.type == LoadTask.ResType.AssetBundle)
						{
							AssetBundle ab = oldTask.data as AssetBundle;
							if (ab)
							{
								// Unload(false) frees the bundle but leaves objects already loaded
								// from it alive.
								ab.Unload(false);
							}
						}
						mDicLoadedData.Remove(overKey);
						mDicIsGoingToLoad.Remove(overKey);
						mListCache.RemoveFirst();
					}
				}
			}
		}
		else
		{//卸载替身对象
			// Removing the in-flight entry makes the next Load of this key start a fresh download.
			mDicIsGoingToLoad.Remove(key);
			if (loadTask.type == LoadTask.ResType.AssetBundle)
			{
				AssetBundle ab = loadTask.data as AssetBundle;
				if (ab)
				{
					ab.Unload(false);
				}
				mDicLoadedData.Remove(key);
			}
		}
	}
	
	/// <summary>
	/// Releases the resource.
	/// </summary>
	/// <param name='resource'>
	/// Resource.
	/// </param>
	public void ReleaseResource(string resource)
	{
		// Keys include the source, so all three LoadFrom variants are tried; any that are absent
		// return at once.
		KeyValuePair<string,LoadTask.LoadFrom> key = new KeyValuePair<string, LoadTask.LoadFrom>(resource,LoadTask.LoadFrom.Auto);
		releaseResource(key);
		key = new KeyValuePair<string, LoadTask.LoadFrom>(resource,LoadTask.LoadFrom.Inside);
		releaseResource(key);
		key = new KeyValuePair<string, LoadTask.LoadFrom>(resource,LoadTask.LoadFrom.Outside);
		releaseResource(key);
	}
	private void releaseResource(KeyValuePair<string,LoadTask.LoadFrom> key)
	{
		if (!mDicLoadedData.ContainsKey(key))
		{
			return;
		}
		
		//移除缓存
		LoadTask loadTask = mDicLoadedData[key];
		mDicIsGoingToLoad.Remove(key);
		
		if (mListCache.Count > 0)
		{
			for (LinkedListNode<KeyValuePair<string,LoadTask.LoadFrom>> node = mListCache.First; node != null; node=node.Next)
			{
				// Matches on both path and source and unlinks only the first match.
				if (node.Value.Key == key.Key && node.Value.Value == key.Value)
				{
					mListCache.Remove(node);
					break;
				}
			}
		}
		mDicLoadedData.Remove(key);
		
		if (loadTask == null)
		{
			return;
		}
		switch (loadTask.type)
		{
		case LoadTask.ResType.AssetBundle:
			AssetBundle ab = loadTask.data as AssetBundle;
			// Unload(true) also destroys objects loaded from the bundle, unlike the eviction path.
			ab.Unload(true);
			break;
		default:
			break;
		}
	}
	
	//group load
	/// <summary>
	/// Clears the load group.
	/// </summary>
	public void ClearLoadGroup()
	{
		mListLoadGroup.Clear();
	}
	
	/// <summary>
	/// Starts the group load.
	/// </summary>
	public void StartGroupLoad()
	{
		//计算权重
		float total = 0f;
		// Normalises the weights to sum to 1: percents 2, 1 and 1 become 0.5, 0.25 and 0.25.
		foreach (LoadTask loadTask in mListLoadGroup)
		{
			total += loadTask.percent;
		}
		foreach (LoadTask loadTask in mListLoadGroup)
		{
			loadTask.percent /= total;
		}
		// Each task goes through Load, so cached ones finish inside this loop.
		foreach (LoadTask loadTask in mListLoadGroup)
		{
			Load(loadTask);
		}
		
	}
	
	/// <summary>
	/// Adds the group load.
	/// </summary>
	/// <param name='loadTask'>
	/// Load task.
	/// </param>
	public void AddGroupLoad(LoadTask loadTask)
	{
		mListLoadGroup.Add(loadTask);
	}
	
	/// <summary>
	/// Wait the group load.
	/// </summary>
	/// <returns>The group load.</returns>
	public Coroutine WaitGroupLoad()
	{
		return Utils.StartConroutine(DoWaitGroupLoad());
	}

	/// <summary>
	/// Polls once per frame until every group task is finished.
	/// </summary>
	IEnumerator DoWaitGroupLoad()
	{
		while (!isGroupLoadFinished())
		{
			yield return null;
		}
	}
	
	/// <summary>
	/// Gets the group load progress.
	/// </summary>
	/// <returns>
	/// The group load progress.
	/// </returns>
	public float GetGroupLoadProgress()
	{
		// Weighted sum of task progress: with weights 0.5 and 0.25 and progress 1 and 0.4, the
		// result is 0.5 + 0.1 = 0.6.
		float total = 0f;
		foreach (LoadTask loadTask in mListLoadGroup)
		{
			total += loadTask.progress * loadTask.percent;
		}
		return total;
	}
	/// <summary>
	/// True when every group task is finished, successful or not, and also for an empty group.
	/// </summary>
	private bool isGroupLoadFinished()
	{
		foreach (LoadTask loadTask in mListLoadGroup)
		{
			if (!loadTask.finished)
			{
				return false;
			}
		}
		return true;
	}
}
