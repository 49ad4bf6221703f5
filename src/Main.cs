/*
 * Boots the client and drives per-frame updates. Start shows the splash, loads res/config.txt,
 * initializes auth, and then group-loads three config tables before setting PreloadReady and
 * running DoPrepare. Preload runs a second group load of sensitive words and every registered
 * config. When that group finishes, onPreLoadComplete initializes all game managers and only then
 * logs in, so handlers registered in their Init methods exist before login. Update pumps
 * networking, timers, loading, platform back handling and the GM console shortcut.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using cfg;
using Net;
using System.IO;

public class Main : MonoBehaviour
{
	public static Main Ins = null;
	
	public bool PreloadReady { get; protected set; }

	/// <summary>
	/// Set only by onPreLoadComplete and read through IsPreloaded.
	/// </summary>
	public bool mPreloaded;

	private GameObject root;

	public static Share.Conf conf;
	
	private readonly string[] preloadList = {
    };
	/// <summary>
	/// Runs as a coroutine, and each yield waits for a load to finish before the next step needs
	/// its data.
	/// </summary>
	IEnumerator Start()
	{
		PreloadReady = false;

		Ins = this;
		
		// Debug builds run with no frame cap; other builds are capped at 30.
		Application.targetFrameRate = Debug.isDebugBuild?int.MaxValue:30;
		// The value -1 is Unity's SleepTimeout.NeverSleep, which keeps the screen on.
		Screen.sleepTimeout = -1;

		root = gameObject;

		Utils.Init();
        Singleton<LoadMgr>.Instance.Init();
		Singleton<PlatformMgr>.Instance.Init();
        var viewMgr = ViewManager.GetInstance();
		viewMgr.Init(root);
		viewMgr.ShowView<SplashPanel>();

		LoadTask configTask = new LoadTask();
		configTask.resource = "res/config.txt";
		configTask.type = LoadTask.ResType.Text;
		Singleton<LoadMgr>.Instance.Load(configTask);

		yield return configTask.Wait();

		string content = (string)configTask.data;
		StringReader reader = new StringReader(content);
		// Auth needs the parsed conf, so this must finish before AuthMgr.Ins.Init.
		conf = new Share.Conf(reader);
		reader.Close();

		AuthMgr.Ins.Init(conf);

		yield return Prepare();
		PreloadReady = true;
		
		DoPrepare();
	}

	Coroutine Prepare()
	{
		// Clears previous group entries so that only the three tables below belong to this wait.
		Singleton<LoadMgr>.Instance.ClearLoadGroup();
		
		StartLoad("res/cfg/cfg.Strings.oc", cfg.Strings.Load);
		StartLoad("res/cfg/cfg.AudioCfg.oc", cfg.AudioCfg.Load);
		StartLoad("res/cfg/cfg.NotificationCfg.oc", cfg.NotificationCfg.Load);
		
    	Singleton<LoadMgr>.Instance.StartGroupLoad();
    	return Singleton<LoadMgr>.Instance.WaitGroupLoad();
	}


	void DoPrepare()
	{
		if (Singleton<PlatformMgr>.Instance.IsTest)
		{
			root.AddComponent<Fps>();
		}
		Singleton<ServerMgr>.Instance.Init();
		Singleton<AudioMgr>.Instance.Init();
		Singleton<LoginMgr>.Instance.Init();
		Singleton<NotificationMgr>.Instance.Init();
		Singleton<Settings>.Instance.Init();
	}

	public bool IsPreloaded
	{
		get
		{
			return mPreloaded;
		}
	}

	/// <summary>
	/// The group is cleared first, then the sensitive-word file, asset bundles, every CfgManager
	/// table and the army rank data are queued, and the group is started.
	/// </summary>
	public void Preload()
	{
		Singleton<LoadMgr>.Instance.ClearLoadGroup();


		LoadTask task = new LoadTask();
		task.resource = "res/other/sw.txt";
		task.percent = 10;
		task.cache = false;
		task.type = LoadTask.ResType.Binary;
		// The bytes are handed to SensitiveWordMgr as a reader rather than through StartLoad's
		// config callback.
		task.onLoaded = OnSensitiveWordConfLoaded;
        Singleton<LoadMgr>.Instance.AddGroupLoad(task);
		foreach (var preloadRes in preloadList)
		{
			task = new LoadTask();
			task.resource = preloadRes;
			task.percent = 10;
			task.cache = false;
			task.type = LoadTask.ResType.AssetBundle;
			Singleton<LoadMgr>.Instance.AddGroupLoad(task);
		}
		

		var cfgs = CfgManager.GetAll();
		foreach (var cfg in cfgs)
		{
			StartLoad("res/cfg/" + cfg.Key, cfg.Value);
		}

		// 军衔配置
		ArmyUtils.LoadData(StartLoad);

		// Subscribed before StartGroupLoad so that the finish event cannot be missed.
		Singleton<LoadMgr>.Instance.OnGroupLoadFinished += onPreLoadComplete;
    	Singleton<LoadMgr>.Instance.StartGroupLoad();
	}

	void Update()
	{	
		OnlineMgr.Ins.Update();
		TimeUtil.Update();
        Singleton<LoadMgr>.Instance.Update();
        Singleton<PlatformMgr>.Instance.ClickBack();
		CheckShowGmConsole();
	}

	void OnSensitiveWordConfLoaded(string strPath, object obj, object context)
	{
		byte[] data = obj as byte[];
		Stream stream = new MemoryStream(data);
		Singleton<SensitiveWordMgr>.Instance.Init(new StreamReader(stream));
	}
	void onPreLoadComplete()
	{
		// Unsubscribing keeps later group loads from running initModules and login again.
		Singleton<LoadMgr>.Instance.OnGroupLoadFinished -= onPreLoadComplete;
		mPreloaded = true;
		initModules();

        // Login is sent only after every manager has subscribed its message handlers.
        OnlineMgr.Ins.DoLogin();
	}

	void CheckShowGmConsole()
	{
		//不要用unity.input.getkeypress,有问题
		if (Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftShift) && Input.GetKeyUp(KeyCode.G))
		{
			if (!ViewManager.GetInstance().IsShow<GmConsole>())
			{
				ViewManager.GetInstance().ShowView<GmConsole>(400);
			}
			else
			{
				ViewManager.GetInstance().HideView<GmConsole>();
			}
		}
	}
	
	/// <summary>
	/// Runs once after preload, when all config tables are loaded and managers can read them during
	/// Init.
	/// </summary>
	void initModules()
	{
		OnlineMgr.Ins.Init();
		Singleton<NotificationMgr>.Instance.Init();
		Singleton<HeroMgr>.Instance.Init();
		Singleton<RoleMgr>.Instance.Init();
		Singleton<HeroSearchMgr>.Instance.Init();
		Singleton<FormationMgr>.Instance.Init();
		Singleton<HeroPracticeMgr>.Instance.Init();
		Singleton<ItemMgr>.Instance.Init();
		Singleton<FriendMgr>.Instance.Init();
		
		//init effectManager.
		Singleton<battlelogic.effect.EffectManager>.Instance.init();
		Singleton<battlelogic.Battle>.Instance.init();
		
		Singleton<BattleMgr>.Instance.Init();

		Singleton<IntroductionMgr>.Instance.Init();
		Singleton<TaskMgr>.Instance.Init();
		Singleton<ShopMgr>.Instance.Init();
		
		Singleton<ScenarioMgr>.Instance.Init();
		Singleton<AudioMgr>.Instance.Init();
		Singleton<ChapterMgr>.Instance.Init();
		Singleton<MailMgr>.Instance.Init();
		Singleton<AlbumMgr>.Instance.Init();
		Singleton<FunctionActivateMgr>.Instance.Init();
		Singleton<EquipmentMgr>.Instance.Init();
		Singleton<ArenaMgr>.Instance.Init();
		Singleton<OnlineRewardMgr>.Instance.Init();
		Singleton<BiwuMgr>.Instance.Init();
		Singleton<ActivityMgr>.Instance.Init();
		Singleton<MainPanelRedirectMgr>.Instance.InitEvent();
		Singleton<ChatMgr>.Instance.Init();
		Singleton<ExchangeMgr>.Instance.Init();
		Singleton<NoticeMgr>.Instance.Init();
		Singleton<JunTuanMgr>.Instance.Init();
		Singleton<ZhuanPanMgr>.Instance.Init();
		Singleton<WantedMgr>.Instance.Init();
        Singleton<RoutineActivityMgr>.Instance.Init();
		Singleton<DianJinMgr>.Instance.Init();
		Singleton<MineMgr>.Instance.Init();
        Singleton<JunTuanZhanMgr>.Instance.Init();
        Singleton<BroadcastMgr>.Instance.Init();
	}
	
	/// <summary>
	/// Queues a binary config file into the current group with a weight of 10. On load it passes
	/// the bytes to the table's loader, and data that is not a byte array is skipped without an
	/// error.
	/// </summary>
	static void StartLoad(string path, cfg.CfgManager.OnLoaded onLoaded)
	{
		LoadTask task = new LoadTask();
		task.resource = path;
		task.type = LoadTask.ResType.Binary;
		task.percent = 10;
		task.onLoaded = delegate(string resource, object data, object context) {
			byte[] bytes = data as byte[];
			if (bytes != null)
			{
				onLoaded(bytes);
			}
		};
		Singleton<LoadMgr>.Instance.AddGroupLoad(task);
	}

	void OnApplicationQuit()
	{
		OnlineMgr.Ins.Close();
		Singleton<AudioMgr>.Instance.Release();
		Singleton<LoadMgr>.Instance.Release();
		Singleton<PlatformMgr>.Instance.Exit();
		OutputLog.Ins.Flush();
	}

	void OnApplicationFocus(bool focus)
	{
		if (!focus)
		{
			// Forces a garbage collection whenever the app loses focus.
			System.GC.Collect();
		}
	}

	private void OnLevelWasLoaded(int level)
	{
		// In the main scene, adds UpdateSignVisible to m_signs unless that object already has one.
		if (Application.loadedLevelName == Consts.MAIN_SCENE_NAME)
		{
			GameObject go = GameObject.Find("m_signs");
            Utils.AddComponentIfNotExist<UpdateSignVisible>(go);
		}
	}
}
