// Stand-in for Unity's Application: data folders, Quit (ends Host's loop after OnApplicationQuit), OpenURL (logged)
// and the log event.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		internal static void RaiseLog(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);

		// The folder that holds the game's Resources folder: the running program's folder unless Host.DataPath is set.
		public static string dataPath => Host.DataPath ?? AppContext.BaseDirectory.TrimEnd('/', '\\');

		// OMG_DATA_DIR if set, else a folder under the temp dir.
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("OMG_DATA_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Path.GetTempPath(), "OhMyGodheads");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static bool isPlaying => true;
		public static bool isEditor => false;

		public static void Quit()
		{
			Host.quitRequested = true;
			if (!Host.InFrame && !Host.IsQuitting) Host.DoQuit();
		}

		public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
	}
}
