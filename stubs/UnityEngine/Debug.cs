// Stand-in for the Unity engine's Debug: log lines on standard output, each also handed to the callback
// registered with Application.RegisterLogCallback, with the stack trace of the call.
using System;
using System.Diagnostics;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool isDebugBuild { get; internal set; }

		public static void Log(object message)
		{
			Console.Out.WriteLine(message);
			Application.CallLogCallback(message?.ToString() ?? "Null", CallerStackTrace(), LogType.Log);
		}

		public static void LogWarning(object message)
		{
			Console.Out.WriteLine("Warning: " + message);
			Application.CallLogCallback(message?.ToString() ?? "Null", CallerStackTrace(), LogType.Warning);
		}

		public static void LogError(object message)
		{
			Console.Out.WriteLine("Error: " + message);
			Application.CallLogCallback(message?.ToString() ?? "Null", CallerStackTrace(), LogType.Error);
		}

		public static void LogException(Exception exception)
		{
			Console.Out.WriteLine("Exception: " + exception);
			Application.CallLogCallback(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? CallerStackTrace(), LogType.Exception);
		}

		public static void LogException(Exception exception, Object context)
		{
			LogException(exception);
		}

		// The frames above Debug's own method.
		static string CallerStackTrace()
		{
			return new StackTrace(2, true).ToString();
		}
	}
}
