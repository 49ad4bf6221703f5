// Stand-in for the Unity engine's Application: the repository's folders as the player's paths, level loads
// of placeholder scenes, Quit (which asks the driver to stop), and the log callback that Debug calls with
// each line it logs.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		internal static string streamingAssets;
		internal static string persistentData;

		// The folder holding StreamingAssets, found by walking up from the current directory and from the program's.
		static string RepositoryFolder()
		{
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, "StreamingAssets")))
						return d.FullName;
			return Directory.GetCurrentDirectory();
		}

		public static string dataPath
		{
			get { return streamingAssets != null ? Path.GetDirectoryName(streamingAssets) : RepositoryFolder(); }
		}

		public static string streamingAssetsPath
		{
			get { return streamingAssets ?? Path.Combine(RepositoryFolder(), "StreamingAssets"); }
		}

		public static string persistentDataPath
		{
			get
			{
				string path = persistentData ?? Path.Combine(RepositoryFolder(), ".data");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
		public static bool isEditor { get { return false; } }

		public static int targetFrameRate { get; set; } = -1;
		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

		public static string loadedLevelName { get { return Engine.loadedLevelName; } }

		// Both load at the start of the next frame.
		public static void LoadLevel(string name)
		{
			Engine.LoadLevelAsync(name);
		}

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			return Engine.LoadLevelAsync(levelName);
		}

		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		static LogCallback logCallback;

		// One callback at a time: a new one replaces the old, null removes it.
		public static void RegisterLogCallback(LogCallback handler)
		{
			logCallback = handler;
		}

		internal static void CallLogCallback(string condition, string stackTrace, LogType type)
		{
			LogCallback handler = logCallback;
			if (handler != null)
				handler(condition, stackTrace, type);
		}

		internal static bool quitRequested;

		public static void Quit()
		{
			quitRequested = true;
		}

		internal static void Reset()
		{
			quitRequested = false;
			targetFrameRate = -1;
		}
	}

	public enum LogType
	{
		Error = 0,
		Assert = 1,
		Warning = 2,
		Log = 3,
		Exception = 4,
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
	}

	public enum ThreadPriority
	{
		Low = 0,
		BelowNormal = 1,
		Normal = 2,
		High = 4,
	}
}
