// Stand-in for the Unity engine's Application (UnityEngine): a desktop player (platform WindowsPlayer
// unless a host sets another), always playing, with a real writable persistentDataPath
// (<base dir>/persistent unless EngineHost.PersistentDataPath says otherwise, created on demand) and
// dataPath at the program's folder, whose Resources/ folder Resources.Load reads.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		private static string s_PersistentDataPath;
		internal static bool s_QuitRequested;

		public static event LogCallback logMessageReceived;

		public static bool isPlaying
		{
			get { return true; }
		}

		public static bool isEditor
		{
			get { return false; }
		}

		public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;

		public static string version { get; set; } = "1.0.0";

		public static string unityVersion
		{
			get { return "5.6.0f3 (stand-in)"; }
		}

		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

		public static bool runInBackground { get; set; }

		public static string dataPath
		{
			get { return AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar); }
		}

		public static string persistentDataPath
		{
			get
			{
				string path = s_PersistentDataPath ?? Path.Combine(dataPath, "persistent");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		internal static void SetPersistentDataPath(string path)
		{
			s_PersistentDataPath = string.IsNullOrEmpty(path) ? null : Path.GetFullPath(path);
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("Application.OpenURL: " + url);
		}

		// Sets a flag that the host reads (EngineHost.QuitRequested); at the end of the frame the
		// behaviours get OnApplicationQuit and PlayerPrefs are saved.
		public static void Quit()
		{
			s_QuitRequested = true;
		}

		[Obsolete("Use SceneManager.LoadScene")]
		public static void LoadLevel(string name)
		{
			SceneManagement.SceneManager.LoadScene(name);
		}

		internal static void CallLogCallback(string condition, string stackTrace, LogType type)
		{
			LogCallback cb = logMessageReceived;
			if (cb != null)
			{
				cb(condition, stackTrace, type);
			}
		}
	}
}
