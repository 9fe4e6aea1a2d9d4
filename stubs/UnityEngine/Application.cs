// Stand-in for the Unity engine (UnityEngine): Application (levels, platform, paths, URLs, log callback)
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, Android = 11 }
	public enum ThreadPriority { Normal = 2, High = 4 }
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }
	public delegate void LogCallback(string condition, string stackTrace, LogType type);

	public sealed class Application
	{
		internal static LogCallback logCallback;

		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform { get { return Engine.Platform; } }
		public static string persistentDataPath { get { Directory.CreateDirectory(Engine.PersistentDataPath); return Engine.PersistentDataPath; } }
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; } = "";
		public static int targetFrameRate { get; set; } = -1;
		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;

		// the level is loaded at the end of the frame, as in Unity
		public static void LoadLevel(int index) { Engine.RequestLoad(index, null); }
		public static void LoadLevel(string name) { Engine.RequestLoad(-1, name); }
		public static AsyncOperation LoadLevelAsync(int index) { return Engine.RequestLoad(index, null); }

		/// <summary>
		/// Opens nothing, unlike Unity: the stub prints the URL and records it in
		/// Engine.OpenedUrls.
		/// </summary>
		public static void OpenURL(string url) { System.Console.WriteLine("[Application.OpenURL] " + url); Engine.OpenedUrls.Add(url); }
		/// <summary>
		/// Unity closes the player here; this stub only logs and sets Engine.QuitRequested.
		/// </summary>
		public static void Quit() { System.Console.WriteLine("[Application.Quit]"); Engine.QuitRequested = true; }
		public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }

		internal static void Reset()
		{
			loadedLevel = 0; loadedLevelName = ""; targetFrameRate = -1;
			backgroundLoadingPriority = ThreadPriority.Normal; logCallback = null;
		}
	}
}
