// Stand-in for Unity's Application: paths, platform, OpenURL (logged) and scene loading by name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	// The platforms that the code names.
	public enum RuntimePlatform { WindowsPlayer, OSXPlayer, LinuxPlayer, WindowsWebPlayer, OSXWebPlayer, IPhonePlayer, Android }

	// The languages that the code and the language infos (CoreLanguageInfos.xml) name.
	public enum SystemLanguage { Arabic, Dutch, English, French, German, Greek, Hungarian, Italian, Polish, Romanian, Russian, Spanish, Turkish, Ukrainian }

	public static class Application
	{
		static string _dataPath;
		static string _persistentDataPath;

		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static bool isWebPlayer { get { return false; } }
		public static string productName { get; } = "Player";
		public static string companyName { get; } = "DefaultCompany";
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

		/// <summary>The platform of this machine, or the one named by the setting STANDIN_PLATFORM (e.g. WindowsPlayer).</summary>
		public static RuntimePlatform platform
		{
			get
			{
				RuntimePlatform named;
				if (Enum.TryParse(Environment.GetEnvironmentVariable("STANDIN_PLATFORM"), out named)) return named;
				if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) return RuntimePlatform.WindowsPlayer;
				if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX)) return RuntimePlatform.OSXPlayer;
				return RuntimePlatform.LinuxPlayer;
			}
		}

		/// <summary>The repo's Assets folder, found upward from the working directory.</summary>
		public static string dataPath
		{
			get
			{
				if (_dataPath == null)
				{
					for (DirectoryInfo d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
					{
						if (Directory.Exists(Path.Combine(d.FullName, "Assets"))) { _dataPath = Path.Combine(d.FullName, "Assets"); break; }
					}
					if (_dataPath == null) _dataPath = Path.Combine(Directory.GetCurrentDirectory(), "Assets");
				}
				return _dataPath;
			}
			set { _dataPath = value; }
		}

		public static string persistentDataPath
		{
			get
			{
				if (_persistentDataPath == null)
				{
					_persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), companyName, productName);
				}
				Directory.CreateDirectory(_persistentDataPath);
				return _persistentDataPath;
			}
			set { _persistentDataPath = value; }
		}

		/// <summary>Stand-in for the editor's build settings: the scene paths in the build.</summary>
		public static readonly List<string> scenesInBuild = new List<string>();

		/// <summary>The scene loaded now; the host names the first one with StandInPlayer.LoadScene.</summary>
		public static string loadedLevelName { get; internal set; } = string.Empty;

		/// <summary>Loads the scene at the end of the frame: every object goes; there are no scene files, so the host's StandInPlayer.sceneLoaded handler makes what the scene holds.</summary>
		public static void LoadLevel(string name) { StandInPlayer.pendingScene = name; }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			LoadLevel(name);
			return StandInPlayer.pendingSceneOperation = new AsyncOperation();
		}
		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			Debug.Log("Application.LoadLevelAdditiveAsync: " + name + " (no scene files; nothing is added)");
			return new AsyncOperation { isDone = true };
		}

		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
		public static void Quit() { Debug.Log("Application.Quit"); quitRequested = true; }
		/// <summary>Set by Quit; the host stops its loop on it.</summary>
		public static bool quitRequested { get; private set; }
	}
}
