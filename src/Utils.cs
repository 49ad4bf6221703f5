using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Helpers shared by every module: the text table, the delegate types the events use, a coroutine
/// host that outlives scene loads, file paths, time texts, UI animations, reward and hero card
/// filling, and the gold purchase flows (each checks, asks, then sends one request).
/// </summary>
public static class Utils
{
	#region delegates
	public delegate void VoidDelegate();
	public delegate void IntDelegate(int value);
	public delegate void Int2Delegate(int value1, int value2);
	public delegate void LongDelegate(long value);
	public delegate void TypeDelegate(Type type);
	public delegate void ObjectDelegate(object obj);
	public delegate void ObjectArrayDelegate(params object[] args);
	public delegate void StringDelegate(string value);
	public delegate void BoolDelegate(bool value);
	/// <summary>
	/// Queues one table load: the path under the streaming assets (or the data folder when an update
	/// put a copy there), and the table's Load to run with the bytes. Main.StartLoad is one.
	/// </summary>
	public delegate void StartLoad(string path, cfg.CfgManager.OnLoaded onLoaded);
	#endregion

	#region text ids
	/// <summary>
	/// Text-table ids used by the purchase flows below. The first group is shared with the screens
	/// that show the same notices; the second group is only asked here.
	/// </summary>
	const int TXT_TIMES_EXCEED_LIMITATION = 513;	//购买数量超出限制
	const int TXT_RECHARGE_ASK = 531;				//元宝不足，是否前往充值？
	const int TXT_FOOD_EXCEED_LIMITATION = 802;		//行动力已经达到上限
	const int TXT_NAILI_EXCEED_LIMITATION = 829;	//军令已经达到上限
	const int TXT_CHARGE_NOT_OPEN = 838;			//充值未开放，敬请期待
	const int TXT_NO_ENOUGH_YUANBAO = 860;			//元宝不足
	const int TXT_NO_FIGHT_CHANCE = 914;			//今日挑战次数已用完
	const int TXT_LAST_LOGIN = 216;					//最后登录：{0}前

	const int TXT_BUY_FOOD_CONFIRM = 1100;			//是否花费{0}元宝购买{1}粮草？（今日还可购买{2}次）
	const int TXT_BUY_NAILI_CONFIRM = 1101;			//是否花费{0}元宝购买{1}军令？（今日还可购买{2}次）
	const int TXT_BUY_ROB_TOKEN_CONFIRM = 1102;		//是否花费{0}元宝购买掠夺次数？（今日还可购买{1}次）
	const int TXT_BUY_CHAPTER_CHANCE_CONFIRM = 1103;//是否花费{0}元宝购买挑战次数？（今日还可购买{1}次）
	const int TXT_RESET_STAGE_CONFIRM = 1104;		//是否花费{0}元宝重置本关挑战次数？（今日还可重置{1}次）
	const int TXT_REFRESH_EXCHANGE_CONFIRM = 1105;	//是否花费{0}元宝刷新兑换列表？（今日还可刷新{1}次）
	const int TXT_NO_REFRESH_LEFT = 1106;			//今日刷新次数已用完
	#endregion

	#region text table
	/// <summary>
	/// Looks a text up by id and formats it with args, e.g. id 216 "最后登录：{0}前" with "2天"
	/// gives "最后登录：2天前". An id missing from the table (or a table not loaded yet) gives
	/// "[216]" so the gap shows on screen instead of throwing. A text whose braces do not match the
	/// args is returned unformatted.
	/// </summary>
	public static string GetString(int id, params object[] args)
	{
		cfg.Strings strings = null;
		if (cfg.Strings.GetAll() != null)
		{
			strings = cfg.Strings.Get(id);
		}
		if (strings == null || strings.content == null)
		{
			return "[" + id + "]";
		}

		if (args == null || args.Length == 0)
		{
			return strings.content;
		}

		try
		{
			return string.Format(strings.content, args);
		}
		catch (FormatException)
		{
			Debug.LogError("[utils]text " + id + " does not take " + args.Length + " argument(s).");
			return strings.content;
		}
	}

	/// <summary>
	/// Formats a text that a table row holds itself (such as a function's unlock hint "{0}级开放")
	/// with args, with the same fallback as the id form: a text whose braces do not match is
	/// returned as it is, and null gives an empty string.
	/// </summary>
	public static string GetString(string format, params object[] args)
	{
		if (format == null)
		{
			return string.Empty;
		}
		if (args == null || args.Length == 0)
		{
			return format;
		}

		try
		{
			return string.Format(format, args);
		}
		catch (FormatException)
		{
			Debug.LogError("[utils]text \"" + format + "\" does not take " + args.Length + " argument(s).");
			return format;
		}
	}
	#endregion

	#region coroutine host
	/// <summary>
	/// The behaviour that runs coroutines for code that is not a MonoBehaviour, or whose own object
	/// may be hidden or destroyed before the coroutine ends.
	/// </summary>
	private static EmptyComponent sHost;

	/// <summary>
	/// Makes the coroutine host on its own object, kept across scene loads. Calling it again keeps
	/// the host already made.
	/// </summary>
	public static void Init()
	{
		if (sHost != null)
		{
			return;
		}
		GameObject go = new GameObject("Utils");
		GameObject.DontDestroyOnLoad(go);
		sHost = go.AddComponent<EmptyComponent>();
	}

	/// <summary>
	/// Runs routine on the host. The host is made here if Init has not run yet.
	/// </summary>
	public static Coroutine StartConroutine(IEnumerator routine)
	{
		if (sHost == null)
		{
			Init();
		}
		return sHost.StartCoroutine(routine);
	}
	#endregion

	#region paths
	/// <summary>
	/// Path of a file shipped with the game, e.g. "res/config.txt" under the streaming assets.
	/// </summary>
	public static string GetLocalFilePath(string relativePath)
	{
		return Application.streamingAssetsPath + "/" + relativePath;
	}

	/// <summary>
	/// WWW address of a file shipped with the game. On Android the streaming assets path is already
	/// a "jar:file://" address inside the package; elsewhere "file://" is put in front.
	/// </summary>
	public static string GetWWWLocalFilePath(string relativePath)
	{
		return toWWWPath(GetLocalFilePath(relativePath));
	}

	/// <summary>
	/// Path in the writable data folder, where downloaded updates are unpacked, e.g. "res/version.txt"
	/// gives persistentDataPath + "/res/version.txt". LoginMgr cuts at the last '/', so '/' is used.
	/// </summary>
	public static string GetDataLocalFilePath(string relativePath)
	{
		return Application.persistentDataPath + "/" + relativePath;
	}

	/// <summary>
	/// WWW address of a file in the data folder.
	/// </summary>
	public static string GetWWWDataLocalFilePath(string relativePath)
	{
		return toWWWPath(GetDataLocalFilePath(relativePath));
	}

	private static string toWWWPath(string path)
	{
		if (path.Contains("://"))
		{
			return path;
		}
		// An absolute Unix path already starts with '/', which gives the three slashes of
		// "file:///". A Windows path such as "C:/..." needs the third one added.
		if (path.StartsWith("/"))
		{
			return "file://" + path;
		}
		return "file:///" + path;
	}

	/// <summary>
	/// Transform path from parent down to child, as Transform.Find takes it, e.g. "center/m_main/btn_ok".
	/// A child that is the parent itself gives an empty string; a child outside parent gives its
	/// path from the scene root, which Find under parent does not find.
	/// </summary>
	public static string GetRelativePath(GameObject parent, GameObject child)
	{
		if (child == null)
		{
			return string.Empty;
		}
		Transform parentTransform = parent != null ? parent.transform : null;
		List<string> names = new List<string>();
		Transform current = child.transform;
		while (current != null && current != parentTransform)
		{
			names.Add(current.name);
			current = current.parent;
		}
		names.Reverse();
		return string.Join("/", names.ToArray());
	}
	#endregion

	#region time
	private const int SECONDS_OF_DAY = 86400;
	private const int SECONDS_OF_HOUR = 3600;
	private const int SECONDS_OF_MINUTE = 60;

	/// <summary>
	/// Countdown text from seconds, "hh:mm:ss", e.g. 3725 gives "01:02:05". Negative values show
	/// "00:00:00"; more than 99 hours shows all the hour digits.
	/// </summary>
	public static string GetTimeString(int seconds)
	{
		if (seconds < 0)
		{
			seconds = 0;
		}
		int hour = seconds / SECONDS_OF_HOUR;
		int minute = (seconds % SECONDS_OF_HOUR) / SECONDS_OF_MINUTE;
		int second = seconds % SECONDS_OF_MINUTE;
		return string.Format("{0:00}:{1:00}:{2:00}", hour, minute, second);
	}

	/// <summary>
	/// Countdown text from milliseconds, "hh:mm:ss", e.g. 120000 gives "00:02:00". Callers that only
	/// want minutes and seconds drop the first three characters.
	/// </summary>
	public static string GetClockTime(int milliseconds)
	{
		if (milliseconds < 0)
		{
			milliseconds = 0;
		}
		return GetTimeString(milliseconds / 1000);
	}

	/// <summary>
	/// How long ago, in the largest whole unit: under an hour shows minutes (at least 1), under a
	/// day shows hours, otherwise days, e.g. 7200 gives "2" + cfg.Consts.HOUR. The sign is ignored,
	/// so a past time on the realtime clock (a negative difference) reads the same.
	/// </summary>
	public static string GetTime(int seconds)
	{
		if (seconds < 0)
		{
			seconds = -seconds;
		}
		if (seconds < SECONDS_OF_HOUR)
		{
			int minute = seconds / SECONDS_OF_MINUTE;
			if (minute == 0)
			{
				minute = 1;
			}
			return minute + cfg.Consts.MINUTE;
		}
		if (seconds >= SECONDS_OF_DAY)
		{
			return (seconds / SECONDS_OF_DAY) + cfg.Consts.DAY;
		}
		return (seconds / SECONDS_OF_HOUR) + cfg.Consts.HOUR;
	}

	/// <summary>
	/// Last-login line of a member or applicant from the seconds since that login, the same text the
	/// friend and guild member lists show.
	/// </summary>
	public static string GetLoginTime(int secondsFromLastLogin)
	{
		return GetString(TXT_LAST_LOGIN, GetTime(secondsFromLastLogin));
	}

	private static readonly DateTime JAVA_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	/// <summary>
	/// Turns a server time in Java form (milliseconds since 1970-01-01 UTC) into .NET ticks of the
	/// device's local time, ready for new DateTime(ticks).
	/// </summary>
	public static long GetTicksFromJavaTime(long javaMilliseconds)
	{
		DateTime utc = JAVA_EPOCH.AddMilliseconds(javaMilliseconds);
		return utc.ToLocalTime().Ticks;
	}
	#endregion

	#region popup windows
	private const float POPUP_START_SCALE = 0.5f;
	private const float POPUP_OVER_SCALE = 1.05f;
	private const float POPUP_GROW_DURATION = 0.15f;
	private const float POPUP_SETTLE_DURATION = 0.05f;
	private const float POPUP_SHRINK_DURATION = 0.12f;
	private const int POPUP_PRUNE_COUNT = 64;

	/// <summary>
	/// The latest show or hide started for each window. A running animation that is no longer the
	/// latest stops, so a show started during a hide is not switched off when the hide ends.
	/// </summary>
	private static readonly Dictionary<GameObject, int> sPopupVersion = new Dictionary<GameObject, int>();
	private static int sNextPopupVersion = 1;

	/// <summary>
	/// Switches the window on and grows it from half size, a little past full size, then back to
	/// full size (0.2 s of real time, so it also plays while the game is paused).
	/// </summary>
	public static IEnumerator ShowPopupWindow(GameObject window)
	{
		if (window == null)
		{
			yield break;
		}
		int version = startPopup(window);

		window.SetActive(true);
		IEnumerator grow = scaleTo(window, Vector3.one * POPUP_START_SCALE, Vector3.one * POPUP_OVER_SCALE, POPUP_GROW_DURATION, version);
		while (grow.MoveNext())
		{
			yield return grow.Current;
		}
		IEnumerator settle = scaleTo(window, Vector3.one * POPUP_OVER_SCALE, Vector3.one, POPUP_SETTLE_DURATION, version);
		while (settle.MoveNext())
		{
			yield return settle.Current;
		}
		endPopup(window, version);
	}

	/// <summary>
	/// Swells the window a little, shrinks it to half size, then switches it off and puts its scale
	/// back to one for the next show.
	/// </summary>
	public static IEnumerator HidePopupWindow(GameObject window)
	{
		if (window == null)
		{
			yield break;
		}
		int version = startPopup(window);

		Vector3 from = window.transform.localScale;
		IEnumerator swell = scaleTo(window, from, from * POPUP_OVER_SCALE, POPUP_SETTLE_DURATION, version);
		while (swell.MoveNext())
		{
			yield return swell.Current;
		}
		IEnumerator shrink = scaleTo(window, from * POPUP_OVER_SCALE, from * POPUP_START_SCALE, POPUP_SHRINK_DURATION, version);
		while (shrink.MoveNext())
		{
			yield return shrink.Current;
		}
		if (isLatestPopup(window, version))
		{
			window.SetActive(false);
			window.transform.localScale = Vector3.one;
		}
		endPopup(window, version);
	}

	/// <summary>
	/// Makes a new animation the latest for window. Windows destroyed while an animation ran (their
	/// view's coroutines stop with them) are forgotten once a few have gathered.
	/// </summary>
	private static int startPopup(GameObject window)
	{
		if (sPopupVersion.Count > POPUP_PRUNE_COUNT)
		{
			List<GameObject> destroyed = new List<GameObject>();
			foreach (GameObject key in sPopupVersion.Keys)
			{
				if (key == null)
				{
					destroyed.Add(key);
				}
			}
			foreach (GameObject key in destroyed)
			{
				sPopupVersion.Remove(key);
			}
		}
		int version = sNextPopupVersion++;
		sPopupVersion[window] = version;
		return version;
	}

	private static bool isLatestPopup(GameObject window, int version)
	{
		int latest;
		return window != null && sPopupVersion.TryGetValue(window, out latest) && latest == version;
	}

	private static void endPopup(GameObject window, int version)
	{
		if (isLatestPopup(window, version))
		{
			sPopupVersion.Remove(window);
		}
	}

	/// <summary>
	/// Scales over duration seconds of real time, one step a frame; stops early when a later popup
	/// animation took the window over or the window was destroyed.
	/// </summary>
	private static IEnumerator scaleTo(GameObject window, Vector3 from, Vector3 to, float duration, int version)
	{
		float start = Time.realtimeSinceStartup;
		while (true)
		{
			if (!isLatestPopup(window, version))
			{
				yield break;
			}
			float t = duration > 0 ? (Time.realtimeSinceStartup - start) / duration : 1f;
			if (t >= 1f)
			{
				window.transform.localScale = to;
				yield break;
			}
			window.transform.localScale = Vector3.Lerp(from, to, t);
			yield return null;
		}
	}

	/// <summary>
	/// Puts a box collider over the whole screen on a modal view's root, so touches do not reach the
	/// views below. Its size follows the UI root's virtual height and the screen's aspect ratio.
	/// </summary>
	public static void AddModalCollider(GameObject go)
	{
		BoxCollider box = AddComponentIfNotExist<BoxCollider>(go);
		float height = Screen.height;
		UIRoot root = ViewManager.GetInstance().uiRoot;
		if (root != null && root.manualHeight > 0)
		{
			height = root.manualHeight;
		}
		float width = Screen.height > 0 ? height * Screen.width / Screen.height : height;
		// Twice the screen in each direction, which still covers the screen while the view's root
		// sits off centre.
		box.center = Vector3.zero;
		box.size = new Vector3(width * 2f, height * 2f, 1f);
	}
	#endregion

	#region tips
	/// <summary>
	/// Floats the stat changes in the context (zero fields are left out). A tip still floating is
	/// restarted with the new changes.
	/// </summary>
	public static void ShowPropChangeTip(PropChangeContext context)
	{
		ViewManager viewManager = ViewManager.GetInstance();
		if (viewManager.IsShow<PropChangeTipPanel>())
		{
			viewManager.HideView<PropChangeTipPanel>();
		}
		viewManager.ShowView<PropChangeTipPanel>(-1, context);
	}

	/// <summary>
	/// The reward tip has five slots; rows past the fifth are not shown.
	/// </summary>
	private const int REWARD_TIP_MAX = 5;

	/// <summary>
	/// Floats one line per reward, "name x num" (or the row's own description when it has no name).
	/// A tip still floating is restarted with the new rewards.
	/// </summary>
	public static void ShowRewardTip(List<ItemMgr.ItemDescInfo> rewards)
	{
		if (rewards == null || rewards.Count == 0)
		{
			return;
		}
		int count = Math.Min(rewards.Count, REWARD_TIP_MAX);
		string[] tips = new string[count];
		for (int i = 0; i < count; i++)
		{
			ItemMgr.ItemDescInfo info = rewards[i];
			if (string.IsNullOrEmpty(info.name))
			{
				tips[i] = info.desc;
			}
			else
			{
				tips[i] = info.name + " x " + info.num;
			}
		}

		ViewManager viewManager = ViewManager.GetInstance();
		if (viewManager.IsShow<RewardTip>())
		{
			viewManager.HideView<RewardTip>();
		}
		viewManager.ShowView<RewardTip>(-1, tips);
	}
	#endregion

	#region cells
	/// <summary>
	/// Fills a reward cell from one drop row: amount, icon, frame, fragment mark and name. Tapping the
	/// cell opens the item, hero or equipment details.
	/// </summary>
	public static void FillReward(GRewardGrid grid, ItemMgr.ItemDescInfo info)
	{
		if (grid == null || info == null)
		{
			return;
		}
		RewardPanel.fillReward(grid, info);
	}

	/// <summary>
	/// Fills a hero card: picture, frame, soldier type, stars (quality + 1), name with its evolve
	/// prefix, and level. showInFormation marks the player's own heroes that are in the formation;
	/// cards of other players' heroes pass false.
	/// </summary>
	public static void FillHeroCard(GHeroCard card, battlelogic.HeroInfo hero, bool showInFormation = true)
	{
		if (card == null || hero == null)
		{
			return;
		}
		cfg.HeroCfg heroCfg = cfg.HeroCfg.Get(hero.TypeId);
		cfg.HeroModelCfg modelCfg = cfg.HeroModelCfg.Get(heroCfg.modelId);
		cfg.BingZhongCfg bingZhongCfg = cfg.BingZhongCfg.Get(heroCfg.bingZhongCfgId);

		View.SetImagePath(card.m_cardImg, modelCfg.card);
		View.SetUISpriteName(card.m_cardFrame, HeroMgr.GetCardFrameName(heroCfg.quality));
		if (bingZhongCfg != null)
		{
			View.SetUISpriteName(card.m_bingzhong, bingZhongCfg.iconAtlas, bingZhongCfg.iconSprite);
		}
		if (card.m_stars != null)
		{
			for (int i = 0; i < card.m_stars.Length; i++)
			{
				card.m_stars[i].SetActive(i <= heroCfg.quality);
			}
		}
		View.SetLabelText(card.txt_cardName, hero.Name);
		View.SetLabelText(card.txt_level, hero.Level.ToString());
		card.m_inFormation.SetActive(showInFormation && Singleton<FormationMgr>.Instance.IsHeroInFormation(hero.Id));
	}

	/// <summary>
	/// Name of a soldier type row, or an empty string for an unknown id.
	/// </summary>
	public static string GetBingZhongName(int bingZhongCfgId)
	{
		cfg.BingZhongCfg bingZhongCfg = cfg.BingZhongCfg.Get(bingZhongCfgId);
		return bingZhongCfg != null ? bingZhongCfg.name : string.Empty;
	}
	#endregion

	#region effects
	/// <summary>
	/// Puts every particle system and animation under effect (inactive ones too) back to its start
	/// and plays it again, so a pooled or repeated effect starts from its beginning.
	/// </summary>
	public static void ResetEffect(GameObject effect)
	{
		if (effect == null)
		{
			return;
		}
		foreach (ParticleSystem particle in effect.GetComponentsInChildren<ParticleSystem>(true))
		{
			particle.Clear(false);
			particle.Play(false);
		}
		// Every clip goes back to its first frame, and the first one plays again (an effect holds
		// one clip).
		foreach (Animation animation in effect.GetComponentsInChildren<Animation>(true))
		{
			string firstClip = null;
			foreach (AnimationState state in animation)
			{
				state.time = 0f;
				if (firstClip == null)
				{
					firstClip = state.name;
				}
			}
			if (firstClip != null)
			{
				animation.Play(firstClip);
			}
		}
	}

	/// <summary>
	/// Freezes (pause true) or resumes every particle system and animation under effect.
	/// </summary>
	public static void PauseEffect(GameObject effect, bool pause)
	{
		if (effect == null)
		{
			return;
		}
		foreach (ParticleSystem particle in effect.GetComponentsInChildren<ParticleSystem>(true))
		{
			if (pause)
			{
				particle.Pause(false);
			}
			else
			{
				particle.Play(false);
			}
		}
		// A disabled Animation keeps its clips where they are until it is enabled again.
		foreach (Animation animation in effect.GetComponentsInChildren<Animation>(true))
		{
			animation.enabled = !pause;
		}
	}

	/// <summary>
	/// Seconds the effect plays: the longest of its particle systems (start delay, one cycle, and the
	/// lifetime of the last particles) and its animation clips. With loopOnce, a looping particle
	/// system or clip counts one cycle; without, a looping one makes the effect endless
	/// (float.MaxValue). An effect with nothing to play lasts 0.
	/// </summary>
	public static float GetEffectDuration(GameObject effect, bool loopOnce)
	{
		if (effect == null)
		{
			return 0f;
		}
		float duration = 0f;
		foreach (ParticleSystem particle in effect.GetComponentsInChildren<ParticleSystem>(true))
		{
			if (particle.loop && !loopOnce)
			{
				return float.MaxValue;
			}
			duration = Mathf.Max(duration, particle.startDelay + particle.duration + particle.startLifetime);
		}
		foreach (Animation animation in effect.GetComponentsInChildren<Animation>(true))
		{
			foreach (AnimationState state in animation)
			{
				bool looping = state.wrapMode == WrapMode.Loop || state.wrapMode == WrapMode.PingPong;
				if (looping && !loopOnce)
				{
					return float.MaxValue;
				}
				duration = Mathf.Max(duration, state.length);
			}
		}
		return duration;
	}

	/// <summary>
	/// Shows the effects, waits duration seconds, then hides them.
	/// </summary>
	public static IEnumerator FlickEffect(GameObject[] effects, float duration)
	{
		if (effects == null)
		{
			yield break;
		}
		foreach (GameObject effect in effects)
		{
			if (effect != null)
			{
				effect.SetActive(true);
			}
		}
		yield return new WaitForSeconds(duration);
		foreach (GameObject effect in effects)
		{
			if (effect != null)
			{
				effect.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Stamps go onto the screen: after delay seconds it appears at fromScale times its size and
	/// drops to full size over duration seconds, e.g. (mark, 8, 0, 0.3f) slams a "received" mark
	/// down at once.
	/// </summary>
	public static IEnumerator CastGameObject(GameObject go, float fromScale = 4f, float delay = 0f, float duration = 0.2f)
	{
		if (go == null)
		{
			yield break;
		}
		go.SetActive(false);
		if (delay > 0)
		{
			yield return new WaitForSeconds(delay);
		}
		go.SetActive(true);
		Vector3 from = Vector3.one * fromScale;
		float start = Time.realtimeSinceStartup;
		while (go != null)
		{
			float t = duration > 0 ? (Time.realtimeSinceStartup - start) / duration : 1f;
			if (t >= 1f)
			{
				go.transform.localScale = Vector3.one;
				yield break;
			}
			// Eased in, so the mark speeds up as it lands.
			go.transform.localScale = Vector3.Lerp(from, Vector3.one, t * t);
			yield return null;
		}
	}

	/// <summary>
	/// Pulses go times times: from normalScale up to maxScale, down to minScale and back, each pulse
	/// taking duration seconds, e.g. (go, 1, 0.3f, 1, 1.3f, 0.8f) pops a reward once.
	/// </summary>
	public static IEnumerator ScalePingpong(GameObject go, int times = 1, float duration = 0.3f, float normalScale = 1f, float maxScale = 1.3f, float minScale = 0.8f)
	{
		if (go == null)
		{
			yield break;
		}
		float leg = duration / 3f;
		float[] scales = new float[] { normalScale, maxScale, minScale, normalScale };
		for (int i = 0; i < times; i++)
		{
			for (int j = 0; j < 3; j++)
			{
				float start = Time.realtimeSinceStartup;
				while (true)
				{
					if (go == null)
					{
						yield break;
					}
					float t = leg > 0 ? (Time.realtimeSinceStartup - start) / leg : 1f;
					if (t >= 1f)
					{
						go.transform.localScale = Vector3.one * scales[j + 1];
						break;
					}
					go.transform.localScale = Vector3.one * (scales[j] + (scales[j + 1] - scales[j]) * t);
					yield return null;
				}
			}
		}
	}

	/// <summary>
	/// Shakes go around its place for duration seconds, each frame moving it by up to the given
	/// strength on each axis, then puts it back. Only the object moves: the device does not vibrate.
	/// </summary>
	public static IEnumerator Vibration(GameObject go, float duration = 0.3f, float strengthX = 5f, float strengthY = 5f, float strengthZ = 0f)
	{
		if (go == null)
		{
			yield break;
		}
		Transform target = go.transform;
		Vector3 origin = target.localPosition;
		float start = Time.realtimeSinceStartup;
		do
		{
			target.localPosition = origin + new Vector3(
				UnityEngine.Random.Range(-strengthX, strengthX),
				UnityEngine.Random.Range(-strengthY, strengthY),
				UnityEngine.Random.Range(-strengthZ, strengthZ));
			yield return null;
			if (go == null)
			{
				yield break;
			}
		}
		while (Time.realtimeSinceStartup - start < duration);
		target.localPosition = origin;
	}

	/// <summary>
	/// Counts a label from one number to another in steps, interval seconds apart, and ends on the
	/// exact target, e.g. (0, 100, 4, label, 0.05f) shows 25, 50, 75, 100.
	/// </summary>
	public static IEnumerator NumberChange(long from, long to, int steps, GameObject label, float interval)
	{
		if (label == null)
		{
			yield break;
		}
		if (steps < 1)
		{
			steps = 1;
		}
		for (int i = 1; i < steps; i++)
		{
			long value = from + (to - from) * i / steps;
			View.SetLabelText(label, value.ToString());
			yield return new WaitForSeconds(interval);
			if (label == null)
			{
				yield break;
			}
		}
		View.SetLabelText(label, to.ToString());
	}
	#endregion

	#region maths
	/// <summary>
	/// Mirrors go sideways by the sign of its x scale. With absolute, flip true faces it mirrored
	/// and false faces it as drawn whatever it was before; without, flip true turns it over from its
	/// current facing. With mirrorPosition, its x position goes to the matching side of its parent
	/// too (mirrored on the left of the parent, as placed on the right).
	/// </summary>
	public static void Flip(GameObject go, bool flip, bool absolute = false, bool mirrorPosition = false)
	{
		if (go == null)
		{
			return;
		}
		Transform target = go.transform;
		Vector3 scale = target.localScale;
		if (absolute)
		{
			scale.x = flip ? -Mathf.Abs(scale.x) : Mathf.Abs(scale.x);
		}
		else if (flip)
		{
			scale.x = -scale.x;
		}
		target.localScale = scale;

		if (mirrorPosition)
		{
			Vector3 position = target.localPosition;
			if (absolute)
			{
				position.x = flip ? -Mathf.Abs(position.x) : Mathf.Abs(position.x);
			}
			else if (flip)
			{
				position.x = -position.x;
			}
			target.localPosition = position;
		}
	}

	/// <summary>
	/// Rotation that faces direction, or current when the direction is too short to face.
	/// </summary>
	public static Quaternion LookRotation(Vector3 direction, Quaternion current)
	{
		if (direction.sqrMagnitude < 1e-6f)
		{
			return current;
		}
		return Quaternion.LookRotation(direction);
	}

	/// <summary>
	/// Keeps value within [min, max].
	/// </summary>
	public static void Clamp<T>(ref T value, T min, T max) where T : IComparable<T>
	{
		if (value.CompareTo(min) < 0)
		{
			value = min;
		}
		else if (value.CompareTo(max) > 0)
		{
			value = max;
		}
	}

	/// <summary>
	/// Random whole number from min up to, not including, max.
	/// </summary>
	public static int Random(int min, int max)
	{
		return UnityEngine.Random.Range(min, max);
	}

	public static T AddComponentIfNotExist<T>(GameObject go) where T : Component
	{
		T component = go.GetComponent<T>();
		if (component == null)
		{
			component = go.AddComponent<T>();
		}
		return component;
	}
	#endregion

	#region purchases
	/// <summary>
	/// Buys food with gold through the shop's food item: refused when the daily purchases (VIP
	/// right) are used up, the food is full, or the gold does not cover the price; otherwise asks,
	/// then sends the purchase.
	/// </summary>
	public static void BuyFood()
	{
		ShopMgr shop = Singleton<ShopMgr>.Instance;
		RoleMgr role = Singleton<RoleMgr>.Instance;
		buyInShop(shop.GetFoodMaxBuyTime(), shop.GetFoodBuyTime(), role.Food >= role.FoodMax, TXT_FOOD_EXCEED_LIMITATION,
			shop.GetFoodPrice(), TXT_BUY_FOOD_CONFIRM, shop.GetFoodNum(), shop.FoodItemId);
	}

	/// <summary>
	/// Buys stamina (junling) with gold through the shop's stamina item, with the same checks as
	/// BuyFood against the stamina cap.
	/// </summary>
	public static void BuyNaili()
	{
		ShopMgr shop = Singleton<ShopMgr>.Instance;
		buyInShop(shop.GetNailiMaxBuyTime(), shop.GetNailiBuyTime(), Singleton<RoleMgr>.Instance.Naili >= cfg.Consts.MAX_NAILI, TXT_NAILI_EXCEED_LIMITATION,
			shop.GetNailiPrice(), TXT_BUY_NAILI_CONFIRM, shop.GetNailiNum(), shop.NailiItemId);
	}

	// The checks and the confirm that BuyFood and BuyNaili share; a negative limit means unlimited.
	private static void buyInShop(int maxTimes, int boughtTimes, bool full, int fullTip, int price, int confirmTip, int num, int itemId)
	{
		int leftTimes = maxTimes - boughtTimes;
		if (maxTimes >= 0 && leftTimes <= 0)
		{
			AlertBox.Show(TXT_TIMES_EXCEED_LIMITATION);
			return;
		}
		if (full)
		{
			AlertBox.Show(fullTip);
			return;
		}
		if (!checkYuanbao(price))
		{
			return;
		}
		MessageBox.Show(GetString(confirmTip, price, num, leftTimesText(maxTimes, leftTimes)), delegate()
		{
			if (checkYuanbao(price))
			{
				Singleton<ShopMgr>.Instance.Buy(itemId);
			}
		});
	}

	/// <summary>
	/// Buys raid chances for the mines: the count a day is the VIP right BuyRobChance, the price
	/// grows with the purchases made today (price type BuyRobTokenCost).
	/// </summary>
	public static void BuyRobToken()
	{
		MineMgr mine = Singleton<MineMgr>.Instance;
		ShopMgr shop = Singleton<ShopMgr>.Instance;
		int boughtTimes = mine.RobTokenBoughtTime;
		int leftTimes = shop.GetVipBuyTime(cfg.VipPriorType.BuyRobChance) - boughtTimes;
		if (leftTimes <= 0)
		{
			AlertBox.Show(TXT_TIMES_EXCEED_LIMITATION);
			return;
		}
		int price = shop.GetPrice(cfg.ShopPriceType.BuyRobTokenCost, boughtTimes);
		if (!checkYuanbao(price))
		{
			return;
		}
		MessageBox.Show(GetString(TXT_BUY_ROB_TOKEN_CONFIRM, price, leftTimes), delegate()
		{
			if (checkYuanbao(price))
			{
				mine.BuyRobToken();
			}
		});
	}

	/// <summary>
	/// Buys one more fight in an experience (type 2) or money (type 3) chapter; other chapters have
	/// nothing to buy. The count a day is the VIP right BuyJingYan or BuyJinQian, the price grows
	/// with the chances bought today.
	/// </summary>
	public static void BuyJingyanOrJinqianChapter(int chapterId)
	{
		cfg.ChapterCfg chapterCfg = cfg.ChapterCfg.Get(chapterId);
		if (chapterCfg == null || (chapterCfg.type != 2 && chapterCfg.type != 3))
		{
			return;
		}
		ChapterMgr chapterMgr = Singleton<ChapterMgr>.Instance;
		ShopMgr shop = Singleton<ShopMgr>.Instance;
		if (!chapterMgr.CanBuyChapter(chapterId))
		{
			AlertBox.Show(TXT_NO_FIGHT_CHANCE);
			return;
		}

		int boughtNum;
		int price;
		int maxNum;
		if (chapterCfg.type == 2)
		{
			boughtNum = chapterMgr.ChapterFightChanceBoughtNumJingYan;
			price = shop.GetBuyJingYanPrice(boughtNum);
			maxNum = shop.GetVipBuyTime(cfg.VipPriorType.BuyJingYan);
		}
		else
		{
			boughtNum = chapterMgr.ChapterFightChanceBoughtNumJinQian;
			price = shop.GetBuyJinQianPrice(boughtNum);
			maxNum = shop.GetVipBuyTime(cfg.VipPriorType.BuyJinQian);
		}
		if (!checkYuanbao(price))
		{
			return;
		}
		MessageBox.Show(GetString(TXT_BUY_CHAPTER_CHANCE_CONFIRM, price, maxNum - boughtNum), delegate()
		{
			if (checkYuanbao(price))
			{
				chapterMgr.BuyChapterFightChance(chapterId);
			}
		});
	}

	/// <summary>
	/// Resets the fights of a hero (type 1) or album chapter stage whose fights are used up. The
	/// resets a stage gets a day are the VIP right ResetHeroChapter or ResetZhuanJiChapter, the price
	/// grows with the resets already used on it.
	/// </summary>
	public static void ResetStage(int stageId)
	{
		ChapterMgr chapterMgr = Singleton<ChapterMgr>.Instance;
		ShopMgr shop = Singleton<ShopMgr>.Instance;
		cfg.StageCfg stageCfg = cfg.StageCfg.Get(stageId);
		if (stageCfg == null)
		{
			return;
		}
		cfg.ChapterCfg chapterCfg = cfg.ChapterCfg.Get(stageCfg.chapterId);
		Chapter chapter = chapterMgr.GetChapter(stageCfg.chapterId);
		if (chapterCfg == null || chapter == null)
		{
			return;
		}
		Stage stage = chapter.GetStage(stageId);
		if (stage == null)
		{
			return;
		}
		if (!chapterMgr.CanStageReset(stageId))
		{
			AlertBox.Show(TXT_NO_FIGHT_CHANCE);
			return;
		}

		int price;
		int maxNum;
		if (chapterCfg.type == 1)
		{
			price = shop.GetResetHeroPrice(stage.resetedNum);
			maxNum = shop.GetVipBuyTime(cfg.VipPriorType.ResetHeroChapter);
		}
		else
		{
			price = shop.GetResetZhuanJiPrice(stage.resetedNum);
			maxNum = shop.GetVipBuyTime(cfg.VipPriorType.ResetZhuanJiChapter);
		}
		if (!checkYuanbao(price))
		{
			return;
		}
		MessageBox.Show(GetString(TXT_RESET_STAGE_CONFIRM, price, maxNum - stage.resetedNum), delegate()
		{
			if (checkYuanbao(price))
			{
				chapterMgr.ResetStage(stageId);
			}
		});
	}

	/// <summary>
	/// Refreshes the exchange list for gold: the refreshes a day are the VIP right RefreshJiangHun,
	/// the price grows with the refreshes made today. A free refresh (price 0) is sent without
	/// asking.
	/// </summary>
	public static void RefreshExchange()
	{
		ExchangeMgr exchange = Singleton<ExchangeMgr>.Instance;
		ShopMgr shop = Singleton<ShopMgr>.Instance;
		int refreshedNum = exchange.RefreshedNum;
		int leftNum = shop.GetVipBuyTime(cfg.VipPriorType.RefreshJiangHun) - refreshedNum;
		if (leftNum <= 0)
		{
			AlertBox.Show(TXT_NO_REFRESH_LEFT);
			return;
		}
		int price = shop.GetRerefeshJiangHunPrice(refreshedNum);
		if (price <= 0)
		{
			exchange.Refresh();
			return;
		}
		if (!checkYuanbao(price))
		{
			return;
		}
		MessageBox.Show(GetString(TXT_REFRESH_EXCHANGE_CONFIRM, price, leftNum), delegate()
		{
			if (checkYuanbao(price))
			{
				exchange.Refresh();
			}
		});
	}

	/// <summary>
	/// Sends the player to top up when gold is short: asks, then opens the shop on its gold page as a
	/// child of fromView, which comes back when the shop closes. Paying happens only in the shop,
	/// through the platform's pay view. When charging is closed, says so instead.
	/// </summary>
	public static IEnumerator Recharge(Type fromView)
	{
		// Waits one frame, so a confirm box that called this from its button has finished closing
		// before the question opens.
		yield return null;

		if (!Singleton<ShopMgr>.Instance.CanCharge)
		{
			AlertBox.Show(TXT_CHARGE_NOT_OPEN);
			yield break;
		}
		MessageBox.Show(GetString(TXT_RECHARGE_ASK), delegate()
		{
			ViewManager.GetInstance().ShowChildView<ShopPanel>(fromView, -1, ShopPanel.PageIndex.YuanBao);
		});
	}

	/// <summary>
	/// True when the role's gold covers price; otherwise shows the not-enough-gold notice.
	/// </summary>
	private static bool checkYuanbao(int price)
	{
		if (Singleton<RoleMgr>.Instance.Yuanbao < price)
		{
			AlertBox.Show(TXT_NO_ENOUGH_YUANBAO);
			return false;
		}
		return true;
	}

	/// <summary>
	/// The purchases left for the confirm text; an unlimited item (negative limit) shows "∞".
	/// </summary>
	private static object leftTimesText(int maxTimes, int leftTimes)
	{
		if (maxTimes < 0)
		{
			return "∞";
		}
		return leftTimes;
	}
	#endregion
}
