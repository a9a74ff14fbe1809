// Stand-in for the Unity engine (UnityEngine): Application: levels, platform, URLs and quitting.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>The platforms the game may run on.</summary>
	public enum RuntimePlatform
	{
		WindowsPlayer = 2,
		IPhonePlayer = 8,
		Android = 11,
	}

	/// <summary>How the device reaches the internet.</summary>
	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaLocalAreaNetwork
	}

	/// <summary>The running application. The host sets platform and internetReachability, and answers LevelLoadRequested.</summary>
	public static class Application
	{
		private static string pendingLevel;
		private static bool pendingAdditive;
		private static AsyncOperation pendingOperation;

		/// <summary>Raised when a level loads (name, additive): the host places that scene's objects.</summary>
		public static event Action<string, bool> LevelLoadRequested;

		/// <summary>Every URL that OpenURL was given.</summary>
		public static readonly List<string> openedURLs = new List<string>();

		/// <summary>The last level loaded on its own; an additive load leaves it as it was.</summary>
		public static string loadedLevelName { get; private set; } = string.Empty;

		public static int loadedLevel { get; private set; }

		/// <summary>The game is built for Android; the host may set another platform.</summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static int targetFrameRate { get; set; } = -1;

		/// <summary>Set by Quit: the host stops.</summary>
		public static bool quitRequested { get; private set; }

		/// <summary>Loads the level at the end of this frame: every root not kept by DontDestroyOnLoad goes.</summary>
		public static void LoadLevel(string name)
		{
			pendingLevel = name;
			pendingAdditive = false;
		}

		/// <summary>Loads the level at the end of this frame and keeps what is there.</summary>
		public static void LoadLevelAdditive(string name)
		{
			pendingLevel = name;
			pendingAdditive = true;
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			LoadLevel(name);
			pendingOperation = new AsyncOperation();
			return pendingOperation;
		}

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			PlayerPrefs.Save();
			quitRequested = true;
		}

		/// <summary>Opens nothing: logs the URL and keeps it in openedURLs.</summary>
		public static void OpenURL(string url)
		{
			openedURLs.Add(url);
			Debug.Log("Application.OpenURL: " + url);
		}

		internal static void RunPendingLoad()
		{
			if (pendingLevel == null)
			{
				return;
			}
			string name = pendingLevel;
			bool additive = pendingAdditive;
			AsyncOperation operation = pendingOperation;
			pendingLevel = null;
			pendingOperation = null;
			if (!additive)
			{
				foreach (GameObject go in Scene.Objects.ToArray())
				{
					if (!go.destroyed && go.transform.parent == null && !go.keptOnLoad)
					{
						go.DestroyTree();
					}
				}
				Time.levelLoadTime = Time.time;
			}
			if (!additive)
			{
				loadedLevelName = name;
				loadedLevel = Math.Max(0, Array.IndexOf(levelNames, name));
			}
			Debug.Log("Application: level \"" + name + "\" loaded" + (additive ? " additively" : string.Empty));
			if (LevelLoadRequested != null)
			{
				LevelLoadRequested(name, additive);
			}
			if (operation != null)
			{
				operation.isDone = true;
			}
		}

		/// <summary>The levels of the build, in build order; set by the host.</summary>
		public static string[] levelNames = new string[0];

		internal static void ResetState()
		{
			pendingLevel = null;
			pendingOperation = null;
			loadedLevelName = string.Empty;
			loadedLevel = 0;
			quitRequested = false;
			platform = RuntimePlatform.Android;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			openedURLs.Clear();
			LevelLoadRequested = null;
		}
	}
}
