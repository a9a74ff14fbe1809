/*
 * Drives the title scene through a play harness (TitleScene, Play, Host, Input) and checks each
 * job of the title screen by what it visibly does: which buttons and pages show, which scenes load
 * and in what order, what the save data holds afterwards, and which analytics and ad calls were
 * recorded. Every test begins with TitleScene.Launch, may set the platform, network reachability
 * or saved values before TitleScene.Open, then clicks, presses keys or lets time pass and asserts.
 * A page counts as shown when its local position is zero and hidden otherwise, and a button counts
 * as shown by its own activeSelf flag.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The jobs of the title screen (version gate, play, options, credits, reset, quit, launch analytics, ads) and the rules they rest on.</summary>
public class TitleScreenTests
{
	/// <summary>
	/// The single call recorded when the title asks for its ad; two tests compare the whole call
	/// list against it.
	/// </summary>
	const string TitleAd = "PlayHaven: Request titlescreenopen (nothing shown)";

	/// <summary>The dialog box once DialogSystem has shown it.</summary>
	static DialogBox ShownDialog()
	{
		// box is assigned inside the predicate, so the dialog that ended the wait is the one
		// returned; Until polls for up to 2 seconds and the assert fails with "no dialog shown".
		DialogBox box = null;
		Assert.True(Play.Until(() => (box = Object.FindObjectOfType<DialogBox>()) != null, 2f), "no dialog shown");
		return box;
	}

	/// <summary>The way home from the menus: the loader scene, told to load the title.</summary>
	static void ComeBackToTheTitle()
	{
		// Counts earlier title loads so the wait below is met only by a new one; after one Open,
		// visits is 1 and the wait needs a count of 2.
		int visits = TitleScene.loaded.Count(name => name == Scenes.TITLE_SCREEN);
		// The loader scene reads this name to pick the scene it loads next, so it has to be set
		// before LoadLevel.
		GlobalStorage.Instance.LoaderIntermediateSceneName = Scenes.TITLE_SCREEN;
		Application.LoadLevel(Scenes.LOADER_INTERMEDIATE_ANDROID);
		Assert.True(Play.Until(() => TitleScene.loaded.Count(name => name == Scenes.TITLE_SCREEN) > visits));
		// Lets the newly loaded title run two frames, so its start-up work is done before the
		// caller asserts.
		Play.Seconds(2 * Play.Frame);
	}

	/// <summary>
	/// Reads the object's own active flag, not whether its parents are active.
	/// </summary>
	static bool Shown(Component part)
	{
		return part.gameObject.activeSelf;
	}

	[Fact]
	public void UpdateRequiredShowsTheDialogKeepsPlayHiddenAndOkOpensTheStore()
	{
		TitleScene.Launch();
		// The old URL is kept and put back at the end; a known URL lets the opened URL be compared
		// exactly.
		string storeURL = GeneralUtils.storeURL;
		GeneralUtils.storeURL = "market://details?id=game";
		// "99.0.0" is above the current version, so the check reports that an update is needed; it
		// is answered only when RunCheck is called, letting the test place the answer after Open.
		CheckVersionNumber check = TitleScene.KeptVersionCheck("99.0.0");
		TitleScene.Open();
		TitleScreen title = TitleScene.title;
		// Until the check answers, the loading message is the only thing shown.
		Assert.True(title.loadingMessage.activeSelf);
		TitleScene.RunCheck(check);

		DialogBox box = ShownDialog();
		Assert.Equal("UPDATE REQUIRED", box.titleTextMesh.text);
		// The update dialog hides play, options and the loading message together.
		Assert.False(Shown(title.playBtn) || Shown(title.optionBtn) || title.loadingMessage.activeSelf);
		TitleScene.Click(box.okBtn);
		Assert.Equal(new[] { "market://details?id=game" }, Application.openedURLs);
		Assert.True(title.requiresUpdateMessage.activeSelf);
		// A second later play is still hidden, so the gate is not lifted after OK.
		Play.Seconds(1f);
		Assert.False(Shown(title.playBtn));
		GeneralUtils.storeURL = storeURL;
	}

	[Fact]
	public void WithNoUpdatePlayAndOptionsShowOnceTheCheckCompletes()
	{
		TitleScene.Launch();
		// Answering with the current version means no update is needed.
		CheckVersionNumber check = TitleScene.KeptVersionCheck(CheckVersionNumber.CURRENT_VERSION);
		TitleScene.Open();
		TitleScreen title = TitleScene.title;
		Assert.True(title.loadingMessage.activeSelf);
		Assert.False(Shown(title.playBtn) || Shown(title.optionBtn));

		TitleScene.RunCheck(check);
		Assert.True(Shown(title.playBtn));
		Assert.True(Shown(title.optionBtn));
		Assert.False(title.loadingMessage.activeSelf || title.requiresUpdateMessage.activeSelf);
		// The finished check is destroyed only at the end of a frame; Unity's overloaded == then
		// makes the destroyed object equal null.
		Host.RunFrame(Play.Frame);
		Assert.True(check == null, "the finished check is destroyed");
		Assert.Null(Object.FindObjectOfType<DialogBox>());
	}

	[Fact]
	public void ACheckAnsweredBeforeTheTitleOpensGatesAtOnceAndOkWithoutAStoreURLOpensNothing()
	{
		TitleScene.Launch();
		string storeURL = GeneralUtils.storeURL;
		GeneralUtils.storeURL = string.Empty;
		// This version is answered as needing an update, as the dialog and gate below show.
		CheckVersionNumber check = TitleScene.KeptVersionCheck("1.0.1");
		// Answering before Open means the title opens already gated, with no loading message.
		TitleScene.RunCheck(check);
		TitleScene.Open();
		TitleScreen title = TitleScene.title;
		Assert.False(title.loadingMessage.activeSelf);

		TitleScene.Click(ShownDialog().okBtn);
		// With an empty store URL, OK opens nothing but still leaves the update message up and
		// play hidden.
		Assert.Empty(Application.openedURLs);
		Assert.True(title.requiresUpdateMessage.activeSelf);
		Assert.False(Shown(title.playBtn));
		GeneralUtils.storeURL = storeURL;
	}

	/// <summary>
	/// Android with no playthroughs goes through the Android loader to the primary game; iPhone
	/// after one playthrough goes through the iOS loader to the menus.
	/// </summary>
	[Theory]
	[InlineData(RuntimePlatform.Android, 0, Scenes.LOADER_INTERMEDIATE_ANDROID, Scenes.PRIMARY_GAME)]
	[InlineData(RuntimePlatform.IPhonePlayer, 1, Scenes.LOADER_INTERMEDIATE_IOS, Scenes.MENUS)]
	public void PlayLeadsThroughTheLoaderSceneAndASecondClickStartsNothing(RuntimePlatform platform, int playthroughs, string loader, string next)
	{
		TitleScene.Launch();
		Application.platform = platform;
		for (int i = 0; i < playthroughs; i++)
		{
			SaveData.IncPlaythroughCount();
		}
		TitleScene.Open();
		TitleScreen title = TitleScene.title;

		TitleScene.Click(title.playBtn);
		Assert.False(Shown(title.playBtn));
		Assert.True(title.loadingMessage.activeSelf);
		// The second click while loading starts nothing, so exactly three scenes are loaded.
		TitleScene.Click(title.playBtn);
		Play.Seconds(0.5f);
		Assert.Equal(new[] { Scenes.TITLE_SCREEN, loader, next }, TitleScene.loaded);
	}

	[Fact]
	public void OptionsTogglesSaveAndMuteSoundAndMusicAndReadBackAfterARestart()
	{
		TitleScene.Launch();
		TitleScene.Open();
		TitleScreen title = TitleScene.title;
		OptionsPage options = title.optionsPage;
		TitleScene.Click(title.optionBtn);
		// Options is shown at the origin while the main page is moved off it.
		Assert.Equal(Vector3.zero, options.transform.localPosition);
		Assert.NotEqual(Vector3.zero, title.mainPage.transform.localPosition);
		Assert.True(options.soundToggleBtn.IsOn && options.musicToggleBtn.IsOn);
		Assert.True(options.soundToggleBtn.onStateGO.activeSelf && !options.soundToggleBtn.offStateGO.activeSelf, "the on look while on");
		Assert.Equal(1f, MusicPlayer.Instance.audio.volume);

		TitleScene.Click(options.soundToggleBtn);
		TitleScene.Click(options.musicToggleBtn);
		Assert.True(options.soundToggleBtn.offStateGO.activeSelf && !options.soundToggleBtn.onStateGO.activeSelf, "the off look while off");
		Assert.False(SaveData.GetIsSoundFxEnabled() || SaveData.GetIsMusicEnabled());
		// Muting sound makes audio unplayable and stops every source under the audio manager.
		Assert.False(AudioManager.Instance.IsAudioPlayable);
		Assert.DoesNotContain(AudioManager.Instance.GetComponentsInChildren<AudioSource>(), source => source.isPlaying);
		Assert.Equal(0f, MusicPlayer.Instance.audio.volume);
		TitleScene.Click(options.backBtn);
		Assert.Equal(Vector3.zero, title.mainPage.transform.localPosition);
		Assert.NotEqual(Vector3.zero, options.transform.localPosition);
		TitleScene.Click(title.optionBtn);
		Assert.False(options.soundToggleBtn.IsOn || options.musicToggleBtn.IsOn);

		TitleScene.Click(options.backBtn);
		// Quit then Restart keeps the save, so the toggles are read back from it after the
		// restart.
		TitleScene.Click(title.quitBtn);
		TitleScene.Restart();
		TitleScene.Open();
		options = TitleScene.title.optionsPage;
		Assert.False(options.soundToggleBtn.IsOn || options.musicToggleBtn.IsOn);
		Assert.False(AudioManager.Instance.IsAudioPlayable);
		Assert.Equal(0f, MusicPlayer.Instance.audio.volume);
		TitleScene.Click(TitleScene.title.optionBtn);
		TitleScene.Click(options.musicToggleBtn);
		// Turning music back on after the restart brings the volume back to 1.
		Assert.Equal(1f, MusicPlayer.Instance.audio.volume);
	}

	[Fact]
	public void CreditsOpenFromOptionsWithTheirTextsAndBackReturnsToOptions()
	{
		TitleScene.Launch();
		TitleScene.Open();
		TitleScreen title = TitleScene.title;
		CreditsPage credits = title.creditsPage;
		TitleScene.Click(title.optionBtn);
		TitleScene.Click(title.optionsPage.creditsBtn);
		Assert.Equal(Vector3.zero, credits.transform.localPosition);
		Assert.NotEqual(Vector3.zero, title.optionsPage.transform.localPosition);
		Assert.Equal("CREDITS", credits.titleTextMesh.text);
		// Fourteen headers in this exact order, each shown while the credits page is up.
		Assert.Equal(new[] { "GAME DESIGN", "PROGRAMMING", "ART", "ANIMATION", "LEVEL DESIGN", "USER INTERFACE", "MUSIC",
			"SOUND EFFECTS", "VOICE", "PRODUCTION", "QUALITY ASSURANCE", "MARKETING", "SPECIAL THANKS", "THANKS FOR PLAYING" },
			credits.headerTextMeshes.Select(text => text.text));
		Assert.All(credits.headerTextMeshes, text => Assert.True(Shown(text)));

		TitleScene.Click(credits.backBtn);
		Assert.Equal(Vector3.zero, title.optionsPage.transform.localPosition);
		Assert.NotEqual(Vector3.zero, credits.transform.localPosition);
		// Leaving credits deactivates its title and every header.
		Assert.False(Shown(credits.titleTextMesh) || credits.headerTextMeshes.Any(Shown));
	}

	[Fact]
	public void ResetAsksCancelKeepsTheSaveOkClearsItAndReloadsTheTitleThroughTheLoader()
	{
		TitleScene.Launch();
		// Three values that differ from a fresh save: 500 nuts, one playthrough, music off.
		SaveData.SetTotalNuts(500);
		SaveData.IncPlaythroughCount();
		SaveData.SetIsMusicEnabled(false);
		TitleScene.Open();
		TitleScreen title = TitleScene.title;
		TitleScene.Click(title.optionBtn);
		TitleScene.Click(title.optionsPage.clearSavedGameBtn);
		DialogBox box = ShownDialog();
		Assert.Equal("RESET GAME", box.titleTextMesh.text);
		TitleScene.Click(box.cancelBtn);
		// Cancel hides the box within a second and leaves all three values as they were.
		Assert.True(Play.Until(() => !box.gameObject.activeSelf, 1f));
		Assert.Equal(500, SaveData.GetTotalNuts());
		Assert.Equal(1, SaveData.GetPlaythroughCount());
		Assert.False(SaveData.GetIsMusicEnabled());

		TitleScene.Click(title.optionsPage.clearSavedGameBtn);
		box = ShownDialog();
		// The managers are kept to prove they outlive the reset.
		IAPManager iap = IAPManager.Instance;
		AdManager ads = AdManager.Instance;
		TitleScene.Click(box.okBtn);
		Assert.Equal(0, SaveData.GetTotalNuts());
		Assert.Equal(0, SaveData.GetPlaythroughCount());
		Assert.True(SaveData.GetIsMusicEnabled());
		// After OK, the only root objects left are the two managers and the title screen, and the
		// product list is cleared.
		List<string> roots = Object.FindObjectsOfType<GameObject>().Where(go => go.transform.parent == null).Select(go => go.name).ToList();
		Assert.Equal(new[] { "AdManager", "IAPManager", "TitleScreen" }, roots.OrderBy(name => name));
		Assert.False(iap.HaveProductList);

		// With the platform left as Launch set it, the reload goes title, Android loader, title.
		Assert.True(Play.Until(() => TitleScene.loaded.Count == 3));
		Assert.Equal(new[] { Scenes.TITLE_SCREEN, Scenes.LOADER_INTERMEDIATE_ANDROID, Scenes.TITLE_SCREEN }, TitleScene.loaded);
		Play.Seconds(2 * Play.Frame);
		// The old title is destroyed, the new one shows play, and both managers are the same
		// instances.
		Assert.True(title == null);
		Assert.True(Shown(TitleScene.title.playBtn));
		Assert.Same(iap, IAPManager.Instance);
		Assert.Same(ads, AdManager.Instance);
	}

	[Fact]
	public void QuitEndsTheAnalyticsSessionAndQuitsAndEscapeQuitsAsWell()
	{
		TitleScene.Launch();
		TitleScene.Open();
		TitleScene.Click(TitleScene.title.quitBtn);
		// Quitting ends the analytics session as its last call before asking to quit.
		Assert.Equal("Localytics: endSession", LocalyticsAndroid.calls.Last());
		Assert.True(Application.quitRequested);

		// A second launch and open, so Escape is checked on a title of its own.
		TitleScene.Launch();
		TitleScene.Open();
		Play.Key(KeyCode.Escape);
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void TheFirstLaunchStartsTheSessionCountsTheLaunchSendsFirstLaunchAndSeedsTheRatingCountdown()
	{
		TitleScene.Launch();
		TitleScene.Open();
		// A first open records exactly these four calls in order, the customer id being the
		// device's unique identifier.
		Assert.Equal(new[]
		{
			"Localytics: startSession YOUR_LOCALYTICS_APP_ID",
			"Localytics: setCustomerData customer_id " + SystemInfo.deviceUniqueIdentifier,
			"Localytics: tagEvent Launched App Unreferred",
			"Localytics: tagEvent First Launch Unreferred"
		}, LocalyticsAndroid.calls);
		Assert.Equal(1, SaveData.GetNumOfTimesLaunched());
		// The rating countdown is seeded from GeneralUtils.numTimesUntilShowRating.
		Assert.Equal(GeneralUtils.numTimesUntilShowRating, SaveData.GetNumOfTimesUntilShowRating());
	}

	[Fact]
	public void ALaterLaunchIsCountedWithoutFirstLaunchOrANewRatingCountdown()
	{
		TitleScene.Launch();
		TitleScene.Open();
		// A countdown of 2 makes any reseed on the next launch visible.
		SaveData.SetNumOfTimesUntilShowRating(2);
		TitleScene.Click(TitleScene.title.quitBtn);
		TitleScene.Restart();
		// Cleared so only the second launch's calls remain.
		LocalyticsAndroid.calls.Clear();
		TitleScene.Open();
		Assert.Equal("Localytics: tagEvent Launched App Unreferred", LocalyticsAndroid.calls.Last());
		Assert.DoesNotContain(LocalyticsAndroid.calls, call => call.Contains("First Launch"));
		// The launch count rises to 2 and the countdown stays at the 2 set before.
		Assert.Equal(2, SaveData.GetNumOfTimesLaunched());
		Assert.Equal(2, SaveData.GetNumOfTimesUntilShowRating());
	}

	[Fact]
	public void ComingBackToTheTitleOnMobileAsksPlayHavenForTheTitleAd()
	{
		TitleScene.Launch();
		Application.platform = RuntimePlatform.Android;
		TitleScene.Open();
		// The first open asks for no ad; only coming back does.
		Assert.Empty(PlayHaven.PlayHavenContentRequester.calls);
		ComeBackToTheTitle();
		Assert.Equal(new[] { TitleAd }, PlayHaven.PlayHavenContentRequester.calls);
	}

	[Theory]
	[InlineData(RuntimePlatform.Android, true)]
	[InlineData(RuntimePlatform.WindowsPlayer, false)]
	public void ComingBackAsksNoAdAfterADonationOrOffMobile(RuntimePlatform platform, bool donated)
	{
		TitleScene.Launch();
		Application.platform = platform;
		// Having donated on Android, or running off mobile, asks for no ad, and play still shows.
		if (donated)
		{
			SaveData.SetHasDonated();
		}
		TitleScene.Open();
		ComeBackToTheTitle();
		Assert.Empty(PlayHaven.PlayHavenContentRequester.calls);
		Assert.True(Shown(TitleScene.title.playBtn));
	}

	[Theory]
	[InlineData(NetworkReachability.ReachableViaLocalAreaNetwork, true)]
	[InlineData(NetworkReachability.NotReachable, false)]
	public void AnAdLocksMenuInputForItsDelayOnlyWhenOnline(NetworkReachability reachability, bool locks)
	{
		TitleScene.Launch();
		Application.internetReachability = reachability;
		TitleScene.Open();
		ComeBackToTheTitle();
		// The ad is requested whether or not the network is reachable.
		Assert.Equal(new[] { TitleAd }, PlayHaven.PlayHavenContentRequester.calls);
		TitleScreen title = TitleScene.title;
		TitleScene.Click(title.optionBtn);
		// Online, a click right after coming back is ignored; offline it opens options.
		Assert.Equal(!locks, title.optionsPage.transform.localPosition == Vector3.zero);
		// After 1.8 seconds any lock has passed and options opens.
		Play.Seconds(1.8f);
		TitleScene.Click(title.optionBtn);
		Assert.Equal(Vector3.zero, title.optionsPage.transform.localPosition);
	}

	[Fact]
	public void ATouchTapClicksAndAPressThatSlidesOffClicksNothing()
	{
		TitleScene.Launch();
		TitleScene.Open();
		TitleScreen title = TitleScene.title;
		Vector2 options = TitleScene.camera.WorldToScreenPoint(title.optionBtn.transform.position);
		// 300 pixels to the right of the button's screen point, off the button.
		Vector2 beside = options + new Vector2(300f, 0f);
		// Press on the button, slide off while held, release there: no click, so the main page
		// stays.
		Input.SetMouse(options, true);
		Host.RunFrame(Play.Frame);
		Input.SetMouse(beside, true);
		Host.RunFrame(Play.Frame);
		Input.SetMouse(beside, false);
		Host.RunFrame(Play.Frame);
		Assert.Equal(Vector3.zero, title.mainPage.transform.localPosition);

		// A touch that begins and ends on the button is a click and opens options.
		Input.SetTouches(new Touch(0, options, TouchPhase.Began));
		Host.RunFrame(Play.Frame);
		Input.SetTouches(new Touch(0, options, TouchPhase.Ended));
		Host.RunFrame(Play.Frame);
		Assert.Equal(Vector3.zero, title.optionsPage.transform.localPosition);
	}
}
