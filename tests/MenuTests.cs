/*
 * Enter builds the "Menus" scene over a fresh save that each test prepares, then runs 0.2 s.
 * Answer records each requested scene load and creates the object the next step looks for. Helpers
 * write a daily-reward streak, a finished run's GameStats or rented gear before entry. Tests then
 * click through MenusScene, wait with Play.Until for pages to open, and check save values and
 * visible state. The final test sends the iOS rating answer straight to the utilities object
 * without any menus.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The menu jobs (issue 9): entering the menus, paging, the daily reward, the stats after a run, the rank and
/// currency strip and the iOS rating prompt, on the "Menus" scene placed by MenusScene.
/// </summary>
public class MenuTests
{
	/// <summary>Scenes asked for since Enter, in order.</summary>
	readonly List<string> loads = new List<string>();
	/// <summary>
	/// The disabled PrimaryController made when the menus request "PrimaryGame". It stays null
	/// until then.
	/// </summary>
	PrimaryController game;

	/// <summary>
	/// A fresh engine and save, the save prepared by the caller, the ad manager kept from the title screen, then
	/// the "Menus" scene as the title's Play button loads it, run until its first page is open.
	/// </summary>
	MenusScene Enter(Action save = null)
	{
		// Play.Fresh runs before the test's save action, so the action's values are not cleared by
		// it.
		Play.Fresh();
		MenuButtonManager.DisableInputs(0f);
		TimeManager.SetRegularTimeScale();
		if (save != null)
		{
			save();
		}
		// Answer is subscribed before Place, so load requests made while the menus start are
		// recorded as well.
		Application.LevelLoadRequested += Answer;
		GameObject ads = new GameObject("AdManager");
		ads.SetActive(false);
		ads.AddComponent<PlayHaven.PlayHavenManager>();
		ads.AddComponent<AdManager>();
		ads.SetActive(true);
		MenusScene s = MenusScene.Place();
		// 0.2 s of play, after which the tests check which page is open.
		Play.Seconds(0.2f);
		return s;
	}

	/// <summary>The engine's answer to a load: loader scenes go on to their target; "PrimaryGame" brings its controller.</summary>
	void Answer(string name, bool additive)
	{
		// Additive loads get the suffix " additive", so a game added over the menus is recorded as
		// "PrimaryGame additive".
		loads.Add(name + (additive ? " additive" : string.Empty));
		if (name == Scenes.LOADER_INTERMEDIATE_ANDROID || name == Scenes.LOADER_INTERMEDIATE_IOS)
		{
			// The loader's component is created so the home test can see the title screen
			// requested after the loader scene.
			new GameObject("LoaderIntermediate").AddComponent<LoaderIntermediate>();
		}
		else if (name == Scenes.PRIMARY_GAME)
		{
			// Only the menu's side of the hand-over: the controller with what its Awake touches. The game's own
			// start (its Start and OnEnable) belongs to the game scene, so the component stays disabled.
			GameObject go = new GameObject("PrimaryController");
			go.SetActive(false);
			game = go.AddComponent<PrimaryController>();
			game.enabled = false;
			game.RVInstance = MenusScene.Child(go, "RV");
			game.tutorialHandler = MenusScene.Child(go, "Tutorial").AddComponent<TutorialHandler>();
			game.tutorialHandler.tutorialGOs = new GameObject[0];
			game.tutorialHandler.animatedFinger = MenusScene.Child(go, "Finger");
			game.tutorialHandler.animatedFinger.AddComponent<Animation>();
			game.loadingMessage = MenusScene.Child(go, "LoadingMessage");
			go.SetActive(true);
		}
	}

	/// <summary>A daily-reward streak of that many collected days that started that many days ago.</summary>
	static void Streak(int days, int startedDaysAgo)
	{
		// For example, Streak(2, 2) means two days collected on a streak that began two days ago.
		// With that, the tests expect day index 2, the third tile, to be collectable.
		SaveData.SetNumOfDaysInARowDailyRewardsStreak(days);
		SaveData.SetTimeStartDailyRewardsStreak(DateTime.Now.AddDays(-startedDaysAgo));
	}

	/// <summary>A run that has just ended, as PrimaryController leaves its GameStats.</summary>
	static GameStats FinishedRun(int nuts, int level, int killXP, Enemy.EnemyTypes killed, int kills)
	{
		GameStats stats = new GameObject("GameStats").AddComponent<GameStats>();
		// Init comes first, then nuts, level, kill XP and kills. StatsComplete marks the run as
		// over, and the object stays in the scene.
		stats.Init();
		stats.AddNuts(nuts);
		stats.DebugSetLvl(level);
		stats.AddKillXP(killXP);
		for (int i = 0; i < kills; i++)
		{
			stats.KillRobot(killed);
		}
		stats.StatsComplete = true;
		return stats;
	}

	static InventoryItem Rent(InventoryItemTypes type, double hoursAgo)
	{
		InventoryItem gear = GlobalStorage.Instance.InventoryMaster.GetItemByType(type);
		gear.Earn(1);
		gear.Activate();
		// The last purchase is set that many hours back and saved. At 25 hours back the first test
		// expects the gear taken off; at 1 hour back the timer test expects it still worn.
		gear.UpdateTimeOfLastPurchase(DateTime.Now.AddHours(-hoursAgo));
		gear.Save();
		return gear;
	}

	static bool Open(MenusScene s, PrimaryMenu.PageTypes page)
	{
		// Both conditions must hold: the menu's current page is this page, and that page's object
		// is active.
		return s.PrimaryMenu.currPage == page && s.PrimaryMenu.pages[(int)page].gameObject.activeSelf;
	}

	// Job 1 ---------------------------------------------------------------------------------------------------

	[Fact]
	public void EnteringTheMenusOffersTheDueDailyRewardThanksADonorAndTakesOffExpiredGear()
	{
		InventoryItem gear = null;
		MenusScene s = Enter(() =>
		{
			Streak(2, 2);
			SaveData.SetHasDonated();
			gear = Rent(InventoryItemTypes.Magnetic, 25);
		});

		Assert.True(Open(s, PrimaryMenu.PageTypes.Engagement));
		Assert.False(s.StorePage.gameObject.activeSelf);
		Assert.True(s.Days[2].collectBtn.gameObject.activeSelf, "day 3 is today's");
		Assert.True(s.PrimaryMenu.thankYouBtn.gameObject.activeSelf);
		Assert.False(s.PrimaryMenu.donateBtn.gameObject.activeSelf);
		// Gear rented 25 hours back is deactivated and its saved quantity is 0.
		Assert.False(gear.Activated);
		Assert.Equal(0, SaveData.GetInventoryQuantity(gear));
		Assert.False(s.StorePage.activeGearTimeRemaining.timeRemainingTextMesh.gameObject.activeSelf);
		Play.NoErrors();
	}

	public static IEnumerable<object[]> FirstPages()
	{
		// streak days, started days ago, playthroughs, run finished, first page, streak after
		yield return new object[] { 0, 0, 0, false, PrimaryMenu.PageTypes.Store, 0 };
		yield return new object[] { 0, 5, 1, true, PrimaryMenu.PageTypes.Engagement, 0 };
		yield return new object[] { 3, 3, 4, true, PrimaryMenu.PageTypes.Engagement, 3 };
		// Two days collected over a streak that began four days ago: the streak is reset to 0 and
		// day 1 is offered.
		yield return new object[] { 2, 4, 4, false, PrimaryMenu.PageTypes.Engagement, 0 };
		// Three days over a streak that began a day ago, with a finished run, opens Stats. The
		// same count begun today without a run opens the Store.
		yield return new object[] { 3, 1, 4, true, PrimaryMenu.PageTypes.Stats, 3 };
		yield return new object[] { 3, 0, 4, false, PrimaryMenu.PageTypes.Store, 3 };
	}

	[Theory]
	[MemberData(nameof(FirstPages))]
	public void TheFirstPageFollowsTheStreakThenAFinishedRun(int days, int daysAgo, int playthroughs, bool runFinished, PrimaryMenu.PageTypes page, int streakAfter)
	{
		MenusScene s = Enter(() =>
		{
			Streak(days, daysAgo);
			for (int i = 0; i < playthroughs; i++)
			{
				SaveData.IncPlaythroughCount();
			}
			if (runFinished)
			{
				FinishedRun(10, 2, 0, Enemy.EnemyTypes.Gorilla, 0);
			}
		});

		Assert.True(Open(s, page), "page " + page + ", open " + s.PrimaryMenu.currPage);
		Assert.Equal(streakAfter, SaveData.GetNumOfDaysInARowDailyRewardsStreak());
		if (page == PrimaryMenu.PageTypes.Engagement)
		{
			Assert.True(s.Days[streakAfter].collectBtn.gameObject.activeSelf);
			bool restarted = streakAfter == 0;
			// After a reset the streak's start date is today (0 days back); otherwise it stays at
			// daysAgo.
			Assert.Equal(restarted ? 0 : daysAgo, (DateTime.Now.Date - SaveData.GetTimeStartDailyRewardsStreak().Date).Days);
		}
		// None of these rows sets the donation flag, so the donate button shows and the thank-you
		// button does not.
		Assert.True(s.PrimaryMenu.donateBtn.gameObject.activeSelf);
		Assert.False(s.PrimaryMenu.thankYouBtn.gameObject.activeSelf);
		Play.NoErrors();
	}

	[Fact]
	public void GearWhoseRentalRunsStaysOnTheAvatarWithItsTimer()
	{
		InventoryItem gear = null;
		MenusScene s = Enter(() => gear = Rent(InventoryItemTypes.SlideKick, 1));

		Assert.True(gear.Activated);
		Assert.True(s.StorePage.activeGearTimeRemaining.timeRemainingTextMesh.gameObject.activeSelf);
		// An hour into the rental, the timer text contains "22".
		Assert.Contains("22", s.StorePage.activeGearTimeRemaining.timeRemainingTextMesh.text);
		Gear worn = (Gear)UnityEngine.Object.FindObjectOfType(typeof(Gear));
		Assert.StartsWith("SlideKick", worn.name);
		Play.NoErrors();
	}

	// Job 2 ---------------------------------------------------------------------------------------------------

	[Fact]
	public void NextSkipsStatsWithoutARunAndNextOnTheStoreStartsTheGame()
	{
		MenusScene s = Enter(() => Streak(1, 1));
		Assert.True(Open(s, PrimaryMenu.PageTypes.Engagement));

		s.Click(s.EngagementScreen.nextBtn);
		Assert.True(Play.Until(() => Open(s, PrimaryMenu.PageTypes.Store), 2f));
		Assert.False(s.StatsPage.gameObject.activeSelf);
		Assert.False(s.EngagementScreen.gameObject.activeSelf);

		s.Click(s.StorePage.nextBtn);
		Assert.True(Play.Until(() => !s.PrimaryMenu.gameObject.activeSelf, 2f));
		// Exactly one load, the game added over the menus, and the game's controller received this
		// menu as its primaryMenu.
		Assert.Equal(new[] { "PrimaryGame additive" }, loads);
		Assert.Same(s.PrimaryMenu, game.primaryMenu);
		Assert.False(s.MenuCam.gameObject.activeSelf);
		Assert.Equal(PrimaryMenu.PageTypes.Game, s.PrimaryMenu.currPage);
		Play.NoErrors();
	}

	[Fact]
	public void PreviousGoesBackAndSkipsStatsUnlessARunIsWaiting()
	{
		MenusScene s = Enter(() => Streak(1, 1));
		s.Click(s.EngagementScreen.nextBtn);
		Assert.True(Play.Until(() => Open(s, PrimaryMenu.PageTypes.Store), 2f));
		s.Click(s.StorePage.prevBtn);
		Assert.True(Play.Until(() => Open(s, PrimaryMenu.PageTypes.Engagement), 2f), "back over Stats, open " + s.PrimaryMenu.currPage);
		Assert.False(s.StatsPage.gameObject.activeSelf);
		Play.NoErrors();

		s = Enter(() =>
		{
			Streak(1, 1);
			FinishedRun(10, 2, 0, Enemy.EnemyTypes.Gorilla, 0);
		});
		s.Click(s.EngagementScreen.nextBtn);
		Assert.True(Play.Until(() => Open(s, PrimaryMenu.PageTypes.Stats), 2f));
		s.Click(s.StatsPage.prevBtn);
		Assert.True(Play.Until(() => Open(s, PrimaryMenu.PageTypes.Engagement), 2f));
		Play.NoErrors();
	}

	[Theory]
	[InlineData(RuntimePlatform.Android, Scenes.LOADER_INTERMEDIATE_ANDROID)]
	[InlineData(RuntimePlatform.IPhonePlayer, Scenes.LOADER_INTERMEDIATE_IOS)]
	public void HomeGoesThroughThePlatformsLoaderToTheTitle(RuntimePlatform platform, string loader)
	{
		MenusScene s = Enter(() =>
		{
			// The platform is set inside the save action, after Play.Fresh, so the home button
			// sees the chosen platform.
			Application.platform = platform;
			SaveData.SetNumOfTimesUntilShowRating(50);
		});
		s.Click(s.PrimaryMenu.homeBtn);
		Play.Seconds(0.2f);
		Assert.Equal(new[] { loader, Scenes.TITLE_SCREEN }, loads);
		// A destroyed engine object converts to false, so this asserts the menu is gone after the
		// loads.
		Assert.False(s.PrimaryMenu);
		Play.NoErrors();
	}

	// Job 3 ---------------------------------------------------------------------------------------------------

	[Fact]
	public void CollectingTodaysRewardPaysItCountsTheStreakRemindsAndMovesOn()
	{
		MenusScene s = Enter(() => Streak(2, 2));
		Assert.True(s.Days[0].collectedTextMesh.gameObject.activeSelf && s.Days[1].collectedTextMesh.gameObject.activeSelf);
		Assert.False(s.Days[2].collectedTextMesh.gameObject.activeSelf);
		// Day index 2 shows 300, which becomes the nut total when it is collected from 0.
		Assert.Equal("300", s.Days[2].rewardValueTextMesh.text);

		s.Click(s.Days[2].collectBtn);

		Assert.Equal(300, PlayerStats.Instance.TotalNuts);
		Assert.Equal(3, SaveData.GetNumOfDaysInARowDailyRewardsStreak());
		Assert.Single(NotificationPlugin.calls);
		// One notification is scheduled, and its recorded call text contains "24".
		Assert.Contains("24", NotificationPlugin.calls[0]);
		Assert.True(Play.Until(() => Open(s, PrimaryMenu.PageTypes.Store), 2f));

		s.Click(s.StorePage.prevBtn);
		Assert.True(Play.Until(() => Open(s, PrimaryMenu.PageTypes.Engagement), 2f));
		Assert.True(s.Days[2].collectedTextMesh.gameObject.activeSelf);
		Assert.False(s.Days[3].collectBtn.gameObject.activeSelf, "day 4 is tomorrow's");
		// Reloading the prefs from disk shows the 300 nuts were written out, not only held in
		// memory.
		PlayerPrefs.ReloadFromDisk();
		Assert.Equal(300, SaveData.GetTotalNuts());
		Play.NoErrors();
	}

	[Fact]
	public void OnlyTodaysTileCollectsTheLastDayPaysBondsAndAFullWeekStartsOver()
	{
		// With six of seven days collected, only day index 6 can be collected, and it shows the
		// hard currency icon.
		MenusScene s = Enter(() => Streak(6, 6));
		Assert.False(s.Days[5].collectBtn.gameObject.activeSelf);
		Assert.False(s.Days[6].softCurrencyIcon.activeSelf);
		Assert.True(s.Days[6].hardCurrencyIcon.activeSelf);
		int bonds = PlayerStats.Instance.TotalHardCurrency;

		s.Click(s.Days[6].collectBtn);
		// The seventh day pays 5 bonds and no nuts.
		Assert.Equal(bonds + 5, PlayerStats.Instance.TotalHardCurrency);
		Assert.Equal(0, PlayerStats.Instance.TotalNuts);
		Assert.Equal(7, SaveData.GetNumOfDaysInARowDailyRewardsStreak());

		// A full week of 7 that began 7 days ago resets on entry: streak 0, start date today, and
		// day index 0 collectable.
		s = Enter(() => Streak(7, 7));
		Assert.True(Open(s, PrimaryMenu.PageTypes.Engagement));
		Assert.True(s.Days[0].collectBtn.gameObject.activeSelf, "day 1 again");
		Assert.Equal(0, SaveData.GetNumOfDaysInARowDailyRewardsStreak());
		Assert.Equal(DateTime.Now.Date, SaveData.GetTimeStartDailyRewardsStreak().Date);
		Play.NoErrors();
	}

	// Job 4 ---------------------------------------------------------------------------------------------------

	[Fact]
	public void StatsAfterARunSaveRecordsRankUpCreditTheRunPayKillChallengesAndContinueToTheStore()
	{
		MenusScene s = Enter(() =>
		{
			Streak(1, 0);
			SaveData.IncPlaythroughCount();
			// The old nut record of 100 is below this run's 250 and is replaced. The level record
			// of 9 is above the run's level 4 and stays.
			SaveData.SetOutingTotalNutsRecord(100);
			SaveData.SetOutingHighestLevelRecord(9);
			FinishedRun(250, 4, 600, Enemy.EnemyTypes.TankBot, 12);
		});
		Assert.True(Open(s, PrimaryMenu.PageTypes.Stats));
		int bonds = PlayerStats.Instance.TotalHardCurrency;

		Assert.Equal(250, SaveData.GetOutingTotalNutsRecord());
		Assert.Equal(9, SaveData.GetOutingHighestLevelRecord());
		// After 600 kill XP the player is at rank 2 with 100 points toward the next rank, and the
		// stats page flags the new rank.
		Assert.Equal(2, PlayerStats.Instance.PlayerRank);
		Assert.Equal(100, PlayerStats.Instance.RankPointTowardsNextRank);
		Assert.True(s.StatsPage.WasNewRankAchieved);
		Assert.Equal(2, SaveData.GetPlaythroughCount());
		// The outing is logged once on arrival at the stats page, before the fanfare has run.
		Assert.Single(LocalyticsAndroid.calls, c => c.Contains("Outing Complete"));

		// The fanfare takes up to 40 s of play before the continue button shows, and the nuts are
		// credited by then.
		Assert.True(Play.Until(() => s.StatsPage.continueBtn.gameObject.activeSelf, 40f));
		Assert.Equal(250, PlayerStats.Instance.TotalNuts);
		Assert.Equal("250", s.Fanfare.nutsText.text);
		Assert.True(s.Fanfare.nutsRecordField.activeSelf, "new best nuts");
		Assert.True(s.Fanfare.lvlOldRecordField.activeSelf);
		Assert.Equal("9", s.Fanfare.lvlOldRecordTextField.text);
		Assert.EndsWith(":2", s.Fanfare.currRankText.text);
		// 12 TankBot kills from kill rank 0 end at kill rank 1 with 2 kills carried over, and one
		// more bond than before the fanfare.
		Assert.Equal(bonds + 1, PlayerStats.Instance.TotalHardCurrency);
		Assert.Equal(1, SaveData.GetEnemyKillRank(Enemy.EnemyTypes.TankBot));
		Assert.Equal(2, SaveData.GetTotalEnemyKillsAtCurrentKillRank(Enemy.EnemyTypes.TankBot));
		Assert.Equal(0, SaveData.GetEnemyKillRank(Enemy.EnemyTypes.Gorilla));

		s.Click(s.StatsPage.continueBtn);
		Assert.True(Play.Until(() => Open(s, PrimaryMenu.PageTypes.Store), 2f));
		Assert.Single(PlayHaven.PlayHavenContentRequester.calls, c => c.Contains("statsscreenclosed"));
		Play.NoErrors();
	}

	[Fact]
	public void SkipRunsTheRestFastAndSilentlyThenTimeIsRegularAgain()
	{
		MenusScene s = Enter(() =>
		{
			Streak(1, 0);
			SaveData.IncPlaythroughCount();
			FinishedRun(90, 2, 10, Enemy.EnemyTypes.Gorilla, 3);
		});
		HashSet<string> heard = new HashSet<string>();
		s.Click(s.StatsPage.skipStatsFanfareBtn);
		// The skip button switches time to the fast menu scale at once and hides itself.
		Assert.Equal(TimeManager.FAST_MENU_TIME_SCALE, Time.timeScale);
		Assert.False(s.StatsPage.skipStatsFanfareBtn.gameObject.activeSelf);
		// Each poll gathers the names of clips playing on any AudioSource. Afterwards the test
		// checks which sounds the sped-up remainder played.
		Assert.True(Play.Until(() =>
		{
			foreach (AudioSource a in (AudioSource[])UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)))
			{
				if (a.isPlaying && a.clip != null)
				{
					heard.Add(a.clip.name);
				}
			}
			return s.StatsPage.continueBtn.gameObject.activeSelf;
		}, 5f));
		// Reaching the continue button returns time to the regular scale, and the 90 nuts are
		// credited.
		Assert.Equal(TimeManager.REGULAR_TIME_SCALE, Time.timeScale);
		Assert.Equal(90, PlayerStats.Instance.TotalNuts);
		Assert.DoesNotContain("nutsBarFilling", heard);
		Assert.DoesNotContain("newBestSound", heard);
		Assert.Contains("robotBarAppear", heard);
		Play.NoErrors();
	}

	[Fact]
	public void KillChallengesPayEveryRankReachedAndStopAtTheLast()
	{
		MenusScene s = Enter(() =>
		{
			Streak(1, 0);
			SaveData.IncPlaythroughCount();
			SaveData.SetEnemyKillRank(Enemy.EnemyTypes.DrillerBot, 1);
			SaveData.SetTotalEnemyKillsAtCurrentKillRank(Enemy.EnemyTypes.DrillerBot, 45);
			SaveData.SetEnemyKillRank(Enemy.EnemyTypes.ChopperMini, 4);
			FinishedRun(0, 1, 0, Enemy.EnemyTypes.DrillerBot, 110);
			// One ChopperMini kill at kill rank 4 is added to this run's stats. The asserts expect
			// no rank change and no reward splat for it.
			GameStats.instance.KillRobot(Enemy.EnemyTypes.ChopperMini);
		});
		int bonds = PlayerStats.Instance.TotalHardCurrency;
		Assert.True(Play.Until(() => s.StatsPage.continueBtn.gameObject.activeSelf, 60f));

		// 45 + 110 kills: rank 1 (50) pays 2, rank 2 (100) pays 5, and 5 kills carry into rank 3.
		Assert.Equal(bonds + 7, PlayerStats.Instance.TotalHardCurrency);
		Assert.Equal(3, SaveData.GetEnemyKillRank(Enemy.EnemyTypes.DrillerBot));
		Assert.Equal(5, SaveData.GetTotalEnemyKillsAtCurrentKillRank(Enemy.EnemyTypes.DrillerBot));
		Assert.Equal(4, SaveData.GetEnemyKillRank(Enemy.EnemyTypes.ChopperMini));
		Assert.False(s.RobotBars[(int)Enemy.EnemyTypes.ChopperMini].rewardSplat.activeSelf);
		// Both completed kill challenges are DrillerBot's, giving two completion events.
		Assert.Equal(2, LocalyticsAndroid.calls.FindAll(c => c.Contains("Kill Challenge Complete")).Count);
		Play.NoErrors();
	}

	// Job 5 ---------------------------------------------------------------------------------------------------

	[Fact]
	public void TheStripCountsToNewTotalsAndItsBankButtonOpensTheBankFromTheStore()
	{
		MenusScene s = Enter(() => Streak(2, 2));
		tk2dTextMesh nuts = s.RankCurrencyDisplay.softCurrencyCountTextMesh;
		Assert.Equal("0", nuts.text);
		s.Click(s.Days[2].collectBtn);
		// Right after collecting, the shown count sits partway between 0 and 300, and it reaches
		// 300 within 3 s.
		Assert.InRange(int.Parse(nuts.text), 1, 299);
		Assert.True(Play.Until(() => nuts.text == "300", 3f));

		Assert.True(Play.Until(() => Open(s, PrimaryMenu.PageTypes.Store), 2f));
		// The bank view starts with x not 0. The strip's bank button moves it to x 0 while the
		// Store is open.
		Assert.NotEqual(0f, s.BankView.transform.localPosition.x);
		s.Click(s.RankCurrencyDisplay.openBankBtn);
		Assert.Equal(0f, s.BankView.transform.localPosition.x);
		Assert.Same(s.BankView, BankView.Instance);
		Play.NoErrors();
	}

	[Fact]
	public void TheStripShowsRankProgressAndItsBankButtonDoesNothingOffTheStore()
	{
		MenusScene s = Enter(() =>
		{
			Streak(1, 0);
			SaveData.IncPlaythroughCount();
			FinishedRun(0, 1, 750, Enemy.EnemyTypes.Gorilla, 0);
		});
		Assert.EndsWith(": 1", s.RankCurrencyDisplay.rankTextMesh.text);
		s.Click(s.RankCurrencyDisplay.openBankBtn);
		// On the Stats page the bank button changes nothing, and the store's title stays empty.
		Assert.Equal(string.Empty, s.StorePage.categoryTopBar.titleTextMesh.text);
		Assert.True(Open(s, PrimaryMenu.PageTypes.Stats));

		Assert.True(Play.Until(() => s.StatsPage.continueBtn.gameObject.activeSelf, 40f));
		Assert.EndsWith(": 2", s.RankCurrencyDisplay.rankTextMesh.text);
		// After the 750 kill XP is counted, the strip shows rank 2 with its progress bar at a
		// quarter, compared to 3 decimal places.
		Assert.Equal(0.25f, s.RankCurrencyDisplay.progressBarTransform.localScale.x, 3);
		Play.NoErrors();
	}

	// Job 6 ---------------------------------------------------------------------------------------------------

	[Fact]
	public void OnIOSEachMenuEntryCountsDownToTheRatingPrompt()
	{
		MenusScene s = Enter(() =>
		{
			Application.platform = RuntimePlatform.IPhonePlayer;
			Streak(1, 1);
			SaveData.SetNumOfTimesUntilShowRating(5);
		});
		// Entering on iOS has already taken the countdown from 5 to 4, and opening the Store takes
		// it to 3.
		Assert.Equal(4, SaveData.GetNumOfTimesUntilShowRating());
		s.Click(s.EngagementScreen.nextBtn);
		Assert.True(Play.Until(() => Open(s, PrimaryMenu.PageTypes.Store), 2f));
		Assert.Equal(3, SaveData.GetNumOfTimesUntilShowRating());

		// A second entry that sets no platform leaves the countdown at 5.
		Enter(() => SaveData.SetNumOfTimesUntilShowRating(5));
		Assert.Equal(5, SaveData.GetNumOfTimesUntilShowRating());
		Play.NoErrors();
	}

	[Theory]
	[InlineData("1", int.MaxValue, true)]
	[InlineData("2", 5, false)]
	[InlineData("0", int.MaxValue, false)]
	public void TheRatingAnswerOpensTheStoreRestartsOrStopsTheCountdown(string button, int countdown, bool storeOpened)
	{
		Play.Fresh();
		// There are no menus here: the rating answer goes straight to the iOS utilities singleton.
		Application.platform = RuntimePlatform.IPhonePlayer;
		SaveData.SetNumOfTimesUntilShowRating(1);
		string storeURL = GeneralUtils.storeURL;
		// The store URL is swapped for a test value and restored in finally. The opened URLs
		// recorded while it was set are checked afterwards.
		GeneralUtils.storeURL = "https://store.example/game";
		try
		{
			// The native alert was shown for "rate"; iOS answers by a message to the utilities object.
			iPhoneUtilities.Singleton.alertType = "rate";
			iPhoneUtilities.Singleton.alertBeingShown = true;
			iPhoneUtilities.Singleton.gameObject.SendMessage("DidDismissWithButtonIndex", button);
		}
		finally
		{
			GeneralUtils.storeURL = storeURL;
		}
		// Button "1" opens the store and stops the countdown at int.MaxValue, "2" restarts it at
		// 5, and "0" stops it without opening the store.
		Assert.Equal(countdown, SaveData.GetNumOfTimesUntilShowRating());
		Assert.Equal(storeOpened, Application.openedURLs.Contains("https://store.example/game"));
		Assert.False(iPhoneUtilities.Singleton.alertBeingShown);
		Play.NoErrors();
	}
}
