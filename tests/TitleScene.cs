using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The "TitleScreen" scene and the loader scenes, placed in code as the engine loads them, for the title jobs:
/// the title's pages and buttons (blank placeholders for art), the menu camera with its button manager, the ad
/// manager and the launch analytics. Scenes past the loader are only recorded.
/// </summary>
public static class TitleScene
{
	/// <summary>Every scene the game asked for since the launch, in order.</summary>
	public static readonly List<string> loaded = new List<string>();

	/// <summary>The title screen placed last.</summary>
	public static TitleScreen title;

	/// <summary>The camera through which MenuButtonManager reads the clicks.</summary>
	public static Camera camera;

	/// <summary>A first launch: a fresh engine and an empty save (Play.Fresh).</summary>
	public static void Launch()
	{
		Play.Fresh();
		Boot();
	}

	/// <summary>A restart: the engine starts again and reads the saved game back from disk.</summary>
	public static void Restart()
	{
		Host.Reset();
		PlayerPrefs.ReloadFromDisk();
		Boot();
	}

	/// <summary>
	/// A new process leaves the game's statics as they start: the title's first visit, no first launch seen
	/// yet and menu input on (through the game's own DisableInputs, ending at once).
	/// </summary>
	static void Boot()
	{
		typeof(TitleScreen).GetField("bFirstTime", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
		typeof(LocalyticsManager).GetField("mFirstLaunchEver", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		MenuButtonManager.DisableInputs(0f);
		loaded.Clear();
		Application.LevelLoadRequested += Answer;
	}

	/// <summary>The version check as the logo scene leaves it: kept across the load, asking a store that answers storeVersion.</summary>
	public static CheckVersionNumber KeptVersionCheck(string storeVersion)
	{
		string file = Path.Combine(Path.GetTempPath(), "title-store-version.txt");
		File.WriteAllText(file, storeVersion);
		GameObject go = new GameObject("CheckVersionNumber");
		go.SetActive(false);
		CheckVersionNumber checker = go.AddComponent<CheckVersionNumber>();
		checker.versionURL = new System.Uri(file).AbsoluteUri;
		go.SetActive(true);
		return checker;
	}

	/// <summary>Starts the check as the logo scene does and runs frames until the store has answered (read in the background, in real time).</summary>
	public static void RunCheck(CheckVersionNumber check)
	{
		check.Check();
		for (int i = 0; i < 500 && !check.IsCheckComplete; i++)
		{
			System.Threading.Thread.Sleep(10);
			Host.RunFrame(Play.Frame);
		}
	}

	/// <summary>Asks for the title as the logo scene does and runs the frames of its load and its Start.</summary>
	public static void Open()
	{
		Application.LoadLevel(Scenes.TITLE_SCREEN);
		Host.RunFrame(Play.Frame);
		Host.RunFrame(Play.Frame);
	}

	/// <summary>A click on the button, through the menu camera.</summary>
	public static void Click(Component button)
	{
		Play.Click(camera, button);
	}

	/// <summary>The engine's answer to a load: the title and loader scenes are placed; every load is recorded.</summary>
	static void Answer(string name, bool additive)
	{
		loaded.Add(name);
		if (name == Scenes.TITLE_SCREEN)
		{
			PlaceTitle();
		}
		else if (name == Scenes.LOADER_INTERMEDIATE_ANDROID || name == Scenes.LOADER_INTERMEDIATE_IOS)
		{
			GameObject loader = new GameObject("LoaderIntermediate");
			loader.SetActive(false);
			loader.AddComponent<LoaderIntermediate>();
			loader.SetActive(true);
		}
	}

	static void PlaceTitle()
	{
		GameObject ads = new GameObject("AdManager");
		ads.SetActive(false);
		ads.AddComponent<PlayHaven.PlayHavenManager>();
		ads.AddComponent<AdManager>();
		ads.SetActive(true);

		GameObject cam = new GameObject("MenuCamera");
		cam.SetActive(false);
		camera = cam.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 5f;
		cam.transform.position = new Vector3(0f, 0f, -10f);
		cam.AddComponent<MenuButtonManager>().menuButtonCamera = camera;
		cam.SetActive(true);

		GameObject root = new GameObject("TitleScreen");
		root.SetActive(false);
		root.AddComponent<LocalyticsTitleScene>();
		title = root.AddComponent<TitleScreen>();
		Transform main = Child("MainPage", root.transform, 0f, 0f).transform;
		title.mainPage = main.gameObject;
		title.playBtn = Button("PlayBtn", main, 0f, 1.5f);
		title.optionBtn = Button("OptionsBtn", main, 0f, 0f);
		title.quitBtn = Button("QuitBtn", main, 0f, -1.5f);
		title.addOneDayBtn = Button("AddOneDayBtn", main, 5f, -3f);
		title.loadingMessage = Child("LoadingMessage", main, 0f, -3f);
		title.loadingMessage.SetActive(false);
		title.requiresUpdateMessage = Child("RequiresUpdateMessage", main, 0f, 3f);

		OptionsPage options = Child("OptionsPage", root.transform, 0f, 0f).AddComponent<OptionsPage>();
		title.optionsPage = options;
		options.titleScreen = title;
		options.soundToggleBtn = Toggle("SoundToggle", options.transform, -2f, 1.5f);
		options.musicToggleBtn = Toggle("MusicToggle", options.transform, 2f, 1.5f);
		options.creditsBtn = Button("CreditsBtn", options.transform, 0f, 0f);
		options.clearSavedGameBtn = Button("ResetGameBtn", options.transform, 0f, -1.5f);
		options.backBtn = Button("BackBtn", options.transform, -5f, -3f);

		CreditsPage credits = Child("CreditsPage", root.transform, 0f, 0f).AddComponent<CreditsPage>();
		title.creditsPage = credits;
		credits.titleTextMesh = Child("Title", credits.transform, 0f, 4f).AddComponent<tk2dTextMesh>();
		credits.headerTextMeshes = new tk2dTextMesh[14];
		for (int i = 0; i < credits.headerTextMeshes.Length; i++)
		{
			credits.headerTextMeshes[i] = Child("Header" + i, credits.transform, 0f, 3f - i * 0.4f).AddComponent<tk2dTextMesh>();
		}
		credits.backBtn = Button("BackBtn", credits.transform, -5f, -3f);
		root.SetActive(true);
	}

	static GameObject Child(string name, Transform parent, float x, float y)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0f);
		return go;
	}

	static MenuButton Button(string name, Transform parent, float x, float y)
	{
		GameObject go = Child(name, parent, x, y);
		go.AddComponent<BoxCollider>().size = new Vector3(1.6f, 0.8f, 0.2f);
		return go.AddComponent<MenuButton>();
	}

	static ToggleButton Toggle(string name, Transform parent, float x, float y)
	{
		MenuButton button = Button(name, parent, x, y);
		ToggleButton toggle = button.gameObject.AddComponent<ToggleButton>();
		toggle.menuBtn = button;
		toggle.offStateGO = Child("Off", button.transform, 0f, 0f);
		toggle.onStateGO = Child("On", button.transform, 0f, 0f);
		return toggle;
	}
}
