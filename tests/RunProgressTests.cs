/*
 * Plays whole runs of the game scene and checks how they progress and end: gear owned at the
 * start, the change of world at the sign, the tutorial saving itself as done, a chunk scene
 * loading the game around it, the nuts dialog, the way back to the menus after a death, and
 * difficulty rising with level. Each test builds its state through a setup delegate handed to
 * GameScene.Running, or through FreshRun before it places scenes itself. It then drives input and
 * time through Play and Host. Tests that follow scene loads hook Application.LevelLoadRequested,
 * record each name with a plus for an additive load, and place the matching scene inside the
 * handler so the test keeps a reference to it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The run's progress and its ends (issue 11 jobs 6, 7, 9, 10, 11) and a second run from the menus (issue 9 job 2),
/// on the "PrimaryGame" scene placed by GameScene, driven by a player's touches and clicks.
/// </summary>
public class RunProgressTests
{
	const float Frame = GameScene.Frame;

	/// <summary>The highest the player gets from a jump tapped now.</summary>
	static float JumpTop(GameScene s)
	{
		// The height is sampled on every step of the wait and the maximum is kept. The wait ends
		// only once the player has risen above 0.5 and is grounded again, so the result is the
		// peak of a whole jump and not the height at landing.
		float top = 0f;
		s.Tap();
		Assert.True(Play.Until(() => { top = Mathf.Max(top, s.player.transform.position.y); return top > 0.5f && s.body.isGrounded; }, 4f));
		return top;
	}

	/// <summary>Shoots a ChopperNano dropped in the player's lane until it dies.</summary>
	static void KillNano(GameScene s)
	{
		// The nano is placed 14 units ahead in whatever lane the player is in, so taps on the
		// right point hit it.
		Enemy nano = s.Spawn("ChopperNano", 14f, s.Lane).GetComponent<Enemy>();
		// One shot is not assumed to kill, so the right point is tapped on every step of the wait.
		// A disabled Enemy counts as dead.
		Assert.True(Play.Until(() => { s.Tap(s.RightPoint); return !nano.enabled; }, 3f));
	}

	[Fact]
	public void GearActiveAtTheStartGivesItsAbility()
	{
		// A first run with no gear gives the baselines: the plain jump peak and the kill XP of one
		// nano.
		GameScene s = GameScene.Running(GameScene.Veteran);
		float plain = JumpTop(s);
		KillNano(s);
		int plainXP = s.stats.KillXPTotal;

		s = GameScene.Running(() => { GameScene.Veteran(); GameScene.Gear(InventoryItemTypes.MajorTom); });
		// MajorTom must raise the jump peak by more than 30 percent. For example, a plain peak of
		// 2.0 needs a peak above 2.6.
		Assert.True(JumpTop(s) > plain * 1.3f);

		s = GameScene.Running(() => { GameScene.Veteran(); GameScene.Gear(InventoryItemTypes.RankBoost); });
		KillNano(s);
		// RankBoost must give exactly four times the plain kill XP for the same enemy, so 10 would
		// become 40.
		Assert.Equal(plainXP * 4, s.stats.KillXPTotal);
	}

	[Fact]
	public void HermesStartsInTheSecondWorldWhoseSignChangesTheMusic()
	{
		GameScene s = GameScene.Running(() => { GameScene.Veteran(); GameScene.Gear(InventoryItemTypes.Hermes); });
		// Hermes sets the progress level to the rank required for world 2, and the HUD label must
		// show that level.
		Assert.Equal(s.stats.RankRequired(2), s.stats.ProgressLevel);
		Assert.Equal("LVL " + s.stats.ProgressLevel, s.ui.levelTextMesh.text);
		AudioSource music = MusicPlayer.Instance.audio;
		// Before the sign, the music still belongs to the first world while the day-night
		// animation is already heading toward the second.
		Assert.StartsWith("farmlands", music.clip.name);
		Assert.True(s.dayNight.animation.IsPlaying("FarmlandsToOilfields"));
		Transform sign = s.robotSign.transform.parent;
		Assert.InRange(sign.position.x, 80f, 100f);
		// The sign's standing rotation is kept so that its turning can be detected after the
		// player passes it.
		Quaternion standing = s.robotSign.sign.localRotation;

		// The player runs until eight units past the sign. By then the music must have switched
		// and still be playing, the sign must have turned, and an active TankBot must be present.
		Assert.True(Play.Until(() => s.player.transform.position.x > sign.position.x + 8f, 15f));
		Assert.StartsWith("oilfields", music.clip.name);
		Assert.True(music.isPlaying);
		Assert.NotEqual(standing, s.robotSign.sign.localRotation);
		Assert.Contains(Object.FindObjectsOfType(typeof(Enemy)).Cast<Enemy>(), e => e.name == "TankBot" && e.gameObject.activeSelf);
		Assert.False(s.IsDead);
	}

	[Fact]
	public void PlayingTheTutorialChunkThroughSavesTheTutorialAsDone()
	{
		// Without Veteran the run starts in the tutorial, which stops time at scale 0 for each
		// popup.
		GameScene s = GameScene.Running();
		// Each popup gets one second before the tap that dismisses it. The message names the popup
		// if the wait fails.
		Assert.True(Play.Until(() => Time.timeScale == 0f, 4f), "jump popup");
		Play.Seconds(1f);
		s.Tap();
		// The barrier across all lanes stands at x 21; one tap a few units before it jumps over.
		Assert.True(Play.Until(() => s.player.transform.position.x > 17f, 4f));
		s.Tap();
		Assert.True(Play.Until(() => Time.timeScale == 0f, 6f), "lanes popup");
		Play.Seconds(1f);
		// After the lanes popup is dismissed and a short wait passes, a swipe up changes lane.
		s.Tap();
		Play.Seconds(0.3f);
		s.SwipeVertical(true);
		Assert.True(Play.Until(() => Time.timeScale == 0f, 6f), "shoot popup");
		// The tutorial must not count as complete before the shoot popup is dismissed and the rest
		// of the chunk is played.
		Assert.False(SaveData.GetIsGameplayTutorialComplete());
		Play.Seconds(1f);
		s.Tap();
		Assert.True(Play.Until(SaveData.GetIsGameplayTutorialComplete, 6f));
		Assert.False(s.IsDead);
	}

	/// <summary>The start GameScene.Load makes, without loading anything.</summary>
	static void FreshRun()
	{
		// No scene is loaded here. The tests that call this place their scenes themselves from
		// LevelLoadRequested.
		GameScene.Fresh();
		GameScene.Veteran();
	}

	[Fact]
	public void AChunkSceneOnItsOwnLoadsTheGameAroundItAndBuildsItsSelectedVariant()
	{
		FreshRun();
		GameScene s = null;
		List<string> loads = new List<string>();
		// The handler records every load. For the chunk scene it builds a chunk whose second
		// variant alone is active. For PrimaryGame it places the game scene and keeps it in s.
		Application.LevelLoadRequested += (name, additive) =>
		{
			loads.Add(name + (additive ? "+" : string.Empty));
			if (name == "Level1-Difficulty2")
			{
				GameObject chunk = new GameObject("Chunk");
				// Because the chunk is inactive, the Awake of its controller waits until the chunk
				// is activated, which happens after both variants exist.
				chunk.SetActive(false);
				chunk.AddComponent<LevelChunkController>();
				for (int i = 1; i <= 2; i++)
				{
					GameObject variant = new GameObject("Variant" + i);
					variant.transform.parent = chunk.transform;
					variant.AddComponent<LevelChunkVariant>();
					// Only Variant2 is active, which marks it as the selected variant.
					variant.SetActive(i == 2);
				}
				chunk.SetActive(true);
			}
			else if (name == "PrimaryGame")
			{
				s = GameScene.Place();
			}
		};
		Application.LoadLevel("Level1-Difficulty2");
		Play.Seconds(0.2f);
		// Loading the chunk scene alone must trigger an additive load of PrimaryGame, and
		// afterwards no chunk controller may remain.
		Assert.Equal(new[] { "Level1-Difficulty2", "PrimaryGame+" }, loads);
		Assert.Null(Object.FindObjectOfType(typeof(LevelChunkController)));
		// Variant 2 of Level1-Difficulty2 from its XML, from x -9: a mini in the middle, a saw below, a nano above.
		List<Vector3> enemies = Object.FindObjectsOfType(typeof(Enemy)).Cast<Enemy>().Select(e => e.transform.position).ToList();
		Assert.Equal(3, enemies.Count);
		Assert.Contains(new Vector3(66f, 0f, 0f), enemies);
		Assert.Contains(new Vector3(76f, 0f, -5f), enemies);
		Assert.Contains(new Vector3(81f, 0f, 5f), enemies);
		// The player must advance more than 5 units in one second, which shows that the run has
		// started.
		float x = s.player.transform.position.x;
		Play.Seconds(1f);
		Assert.True(s.player.transform.position.x > x + 5f);
	}

	[Fact]
	public void NotEnoughNutsShowsTheDialogWhoseOkOpensTheMiniBank()
	{
		GameScene s = GameScene.Running(GameScene.Veteran);
		// The dialogs come up in front of the HUD camera, whose MenuButtonManager reads their buttons.
		Object.Instantiate(Resources.Load("Data/_DialogSystem"), s.uiCamera.transform.position + new Vector3(0f, 0f, 10f), Quaternion.identity);
		// The mini bank's closed position is recorded. It must stay there while the dialog is up
		// and slide to x 0 only after OK.
		float closedX = s.powerupMenu.miniBankContainer.transform.localPosition.x;
		s.Tap(s.ScreenOf(s.powerupButton));
		s.Click(s.beatBtn.buyButton);
		Play.Seconds(0.5f);
		DialogBox box = (DialogBox)Object.FindObjectOfType(typeof(DialogBox));
		Assert.NotNull(box);
		Assert.Equal("NOT ENOUGH NUTS", box.titleTextMesh.text);
		Assert.Equal(closedX, s.powerupMenu.miniBankContainer.transform.localPosition.x);
		s.Click(box.okBtn);
		Play.Seconds(0.5f);
		Assert.False(box.gameObject.activeInHierarchy);
		// The comparison is to three digits, because the slide may stop near 0 rather than exactly
		// on it.
		Assert.Equal(0f, s.powerupMenu.miniBankContainer.transform.localPosition.x, 3);
		Assert.True(s.powerupMenu.gameObject.activeSelf);
		// The powerup menu stays open, and da beat has not started.
		Assert.False(s.daBeat.gameObject.activeSelf);
	}

	/// <summary>A daily reward already collected today, so a finished run opens the menus on Stats.</summary>
	static void CollectedToday()
	{
		SaveData.SetNumOfDaysInARowDailyRewardsStreak(1);
		SaveData.SetTimeStartDailyRewardsStreak(System.DateTime.Now);
	}

	static bool Open(MenusScene m, PrimaryMenu.PageTypes page)
	{
		// A page counts as open only when it is the current page and its object is active. The
		// pages array is indexed by the enum value.
		return m.PrimaryMenu.currPage == page && m.PrimaryMenu.pages[(int)page].gameObject.activeSelf;
	}

	[Fact]
	public void WithoutReviveTheRVTakesThePlayerBackToTheMenusOnTheStatsPage()
	{
		MenusScene m = null;
		List<string> loads = new List<string>();
		GameScene s = GameScene.Running(() => { GameScene.Veteran(); CollectedToday(); });
		Application.LevelLoadRequested += (name, additive) =>
		{
			loads.Add(name + (additive ? "+" : string.Empty));
			if (name == "Menus")
			{
				m = MenusScene.Place();
			}
		};
		// A kill comes first so the end screens have the run's rewards to tally.
		KillNano(s);
		// The barrier is 3 units ahead in lane 1, the lane a run starts in. With no hard currency
		// for a revive, the player dies and the RV takes over.
		s.Spawn("Barrier", 3f, 1);
		Assert.True(Play.Until(() => s.IsDead, 2f));
		Assert.True(Play.Until(() => m != null, 6f));
		// While the menus load, the game's primary controller shows its loading message. Half a
		// second later the controller and the message are hidden, and the menu has taken over that
		// same controller.
		Assert.True(s.primary.loadingMessage.activeSelf);
		Play.Seconds(0.5f);
		Assert.Equal(new[] { "Menus+" }, loads);
		Assert.False(s.primary.gameObject.activeSelf);
		Assert.False(s.primary.loadingMessage.activeSelf);
		Assert.Same(s.primary, m.PrimaryMenu.primaryController);
		Assert.True(Play.Until(() => Open(m, PrimaryMenu.PageTypes.Stats), 2f));
		// The stats tally can run for up to 40 seconds before the continue button appears.
		Assert.True(Play.Until(() => m.StatsPage.continueBtn.gameObject.activeSelf, 40f));
		// The fanfare shows the run's nuts, and those nuts must already be added to the saved
		// total.
		Assert.Equal(s.stats.NutsTotal.ToString(), m.Fanfare.nutsText.text);
		Assert.Equal(s.stats.NutsTotal, PlayerStats.Instance.TotalNuts);
		Assert.Equal(2, SaveData.GetPlaythroughCount());
		Play.NoErrors();
	}

	[Fact]
	public void NextOnTheStoreStartsARunAndAfterTheRunSetsUpTheSameControllerAgain()
	{
		FreshRun();
		CollectedToday();
		// With the crate weapon tutorial done and the daily reward collected, the menus open on
		// the Store page.
		SaveData.SetIsCrateWeaponTutorialComplete();
		MenuButtonManager.DisableInputs(0f);
		List<string> loads = new List<string>();
		GameScene s = null;
		Application.LevelLoadRequested += (name, additive) =>
		{
			loads.Add(name + (additive ? "+" : string.Empty));
			if (name == "PrimaryGame")
			{
				s = GameScene.Place();
			}
		};
		MenusScene m = MenusScene.Place();
		Play.Seconds(0.2f);
		Assert.True(Open(m, PrimaryMenu.PageTypes.Store));
		Play.Click(m.MenuCam, m.StorePage.nextBtn);
		Assert.True(Play.Until(() => s != null, 2f));
		s.UntilRunning();
		// The game's controller points at the menu's PrimaryMenu, which stays hidden while the run
		// plays.
		Assert.Same(m.PrimaryMenu, s.primary.primaryMenu);
		Assert.False(m.PrimaryMenu.gameObject.activeSelf);

		s.Spawn("Barrier", 3f, 1);
		Assert.True(Play.Until(() => s.IsDead, 2f));
		Assert.True(Play.Until(() => m.PrimaryMenu.gameObject.activeSelf, 6f));
		Assert.False(s.primary.gameObject.activeSelf);
		Assert.True(Play.Until(() => Open(m, PrimaryMenu.PageTypes.Stats), 2f));
		Assert.True(Play.Until(() => m.StatsPage.continueBtn.gameObject.activeSelf, 40f));
		Play.Click(m.MenuCam, m.StatsPage.continueBtn);
		// Continue on Stats returns to Store, whose next button must start a second run without
		// loading PrimaryGame again.
		Assert.True(Play.Until(() => Open(m, PrimaryMenu.PageTypes.Store), 2f));

		Play.Click(m.MenuCam, m.StorePage.nextBtn);
		Assert.True(Play.Until(() => s.primary.gameObject.activeSelf, 2f));
		Assert.False(s.IsDead);
		s.UntilRunning();
		// The second run restarts at x 0 with no nuts. The load list still holds only the first
		// load, and only one PrimaryController exists.
		Assert.InRange(s.player.transform.position.x, -0.5f, 0.5f);
		Assert.Equal(0, s.stats.NutsTotal);
		Assert.Equal(new[] { "PrimaryGame+" }, loads);
		Assert.Single(Object.FindObjectsOfType(typeof(PrimaryController)));
		Play.NoErrors();
	}

	[Fact]
	public void LevelUpsRaiseTheDifficultyOfTheChunksBuiltAfterThem()
	{
		GameScene s = GameScene.Running(GameScene.Veteran);
		GeneralData data = GlobalStorage.Instance.GeneralData;
		// Kill rewards of a ChopperNano, given as Enemy gives them, until the level is the first of difficulty 3.
		float reward = ((GameObject)Resources.Load("Prefabs/Enemies/ChopperNano")).GetComponent<Enemy>().levelReward;
		// Rewards are given one at a time, so the loop stops at the first level whose total
		// difficulty is 3.
		while (data.GetTotalDifficultyFromLvl(s.stats.ProgressLevel) < 3)
		{
			s.stats.UpdateNextLevelProgressAmount(reward, false);
		}
		// That level is one past the levels of difficulty zones 1 and 2. For example, 3 and 4
		// levels give level 8.
		Assert.Equal(data.lvlsPerDifficultyZone1[0] + data.lvlsPerDifficultyZone1[1] + 1, s.stats.ProgressLevel);
		// The wait gives the HUD label time to show the new level.
		Play.Seconds(1.5f);
		Assert.Equal("LVL " + s.stats.ProgressLevel, s.ui.levelTextMesh.text);
		// The start chunk ends at x 91, a difficulty 1 chunk was built after it, the next one comes at x 141: of
		// difficulty 3 or, one time in four, 2. Each difficulty's chunk in world 1 holds a prefab no other holds.
		string[] marker = { "ExplodingBarrel", "DeathPit", "Gorilla" };
		// This returns 1 to 3 for the first marker found pooled past x 191. FindIndex gives -1
		// when none is found, and the +1 turns that into 0.
		System.Func<int> built = () => System.Array.FindIndex(marker, name => Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>()
			.Any(t => t.name == name && t.parent != null && t.parent.name == name + "Pool" && t.position.x > 191f)) + 1;
		Assert.True(Play.Until(() => built() > 0, 20f));
		// A difficulty 1 chunk would give 1, so a result of 2 or 3 shows that the level-up took
		// effect.
		Assert.InRange(built(), 2, 3);
		Assert.False(s.IsDead);
		Play.NoErrors();
	}
}
