using System.Collections;
using UnityEngine;

/// <summary>
/// One load request. The caller sets the request fields before LoadMgr.Load. LoadMgr fills data,
/// loader, progress, finished and success.
/// </summary>
public sealed class LoadTask
{
	public string resource;		//资源
	public ResType type;		//资源类型
	public LoadFrom loadFrom;	//资源从哪里读取
	public OnLoaded onLoaded;	//成功回调
	public OnError onError;		//失败回调
	public OnStart onStart;		//开始回调
	public OnEnd onEnd;			//结束回调
	public bool cache;			//是否缓存
	public object context;		//回调上下
	public object data;		//对象
	public object loader;		//加载对象
	/// <summary>
	/// Relative weight. StartGroupLoad rescales it to a fraction of the whole group.
	/// </summary>
	public float percent;		//资源权重（用于队列）
	public float progress;		//资源进度
	public bool finished;		//是否完成
	/// <summary>
	/// Stays true unless the load fails.
	/// </summary>
	public bool success = true;	//是否成功
	public enum ResType
	{
		AssetBundle,
		Binary,
		Texture,
		AudioClip,
		Text,
		URLText,
		URLBinary,
		Scene
	};
	
	public enum LoadFrom
	{
		Auto,		//从动态加载目录和外部资源中找
		Inside,		//内部资源
		Outside		//外部资源
	};
	public delegate void OnLoaded(string res,object data,object context);
	public delegate void OnError(string res,string error,object context);
	public delegate void OnStart(string res,object loader,ResType type);
	public delegate void OnEnd(string res,object loader,ResType type);
	public LoadTask() {}

	/// <summary>
	/// Wait this instance.
	/// </summary>
	/// <returns>
	/// The wait.
	/// </returns>
	public Coroutine Wait()
	{
		return Utils.StartConroutine(DoWait());
	}
	
	/// <summary>
	/// Dos the wait.
	/// </summary>
	/// <returns>
	/// The wait.
	/// </returns>
	IEnumerator DoWait()
	{
		while (!this.finished)
		{
			yield return null;
		}
	}
}
