/*
 * Plays runs of the game scene and checks each job of a run: the start sequence and the streaming
 * of chunks, lane changes, jumps, pounds and slides, shooting and secondary weapons, death with a
 * revive or the RV back to the menus, death in the tutorial, pause and quit, nut pickup with gear,
 * crates, and the powerup menu. Built and Active find pooled copies of a prefab by name and by a
 * parent named after the prefab plus Pool, so tests can count ground pieces and check which
 * objects are out. Each test starts from GameScene.Load or GameScene.Running with a setup
 * delegate, then drives touches and time through Play and Host while checking the player, stats,
 * HUD and Time.timeScale.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The jobs of a run: the "PrimaryGame" scene driven by a player's touches.</summary>
public class RunTests
{
	/// <summary>
	/// This is the step size passed to Host.RunFrame, taken from GameScene so both use the same
	/// frame.
	/// </summary>
	const float Frame = GameScene.Frame;

	static List<GameObject> Built(string prefabName)
	{
		// Only pooled copies match. An object with the same name but a different parent is left
		// out.
		return Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>()
			.Where(t => t.gameObject.name == prefabName && t.parent != null && t.parent.name == prefabName + "Pool")
			.Select(t => t.gameObject).ToList();
	}

	static List<GameObject> Active(string prefabName)
	{
		// The filter checks each object's own active flag and ignores whether its parents are
		// active.
		return Built(prefabName).Where(g => g.activeSelf).ToList();
	}

	[Fact]
	public void StartBuildsTheStartChunksDrivesInTumblesAndRunsWhileChunksComeAndGo()
	{
		// Without Veteran, the first two frames build the tutorial's jump trigger. With Veteran,
		// below, they build none.
		GameScene s = GameScene.Load();
		Host.RunFrame(Frame);
		Host.RunFrame(Frame);
		Assert.Single(Active("TutorialTriggerJump"));

		s = GameScene.Load(GameScene.Veteran);
		// Right after loading, manual updates are off, the nut count reads 0, and the HUD camera
		// stays off until the run starts.
		Assert.False(PrimaryController.playAllManualUpdates);
		Assert.Equal("0", s.ui.nutCountTextMesh.text);
		Assert.False(s.uiCamera.enabled);
		float rvStart = s.rvDrive.transform.position.x;
		Host.RunFrame(Frame);
		Host.RunFrame(Frame);
		Assert.Empty(Active("TutorialTriggerJump"));
		// Twenty ground pieces are active. An exploding barrel past x 91 shows that the chunk
		// after the start chunk is built too.
		Assert.Equal(20, Active("Ground").Count);
		Assert.Contains(Active("ExplodingBarrel"), g => g.transform.position.x > 91f);
		Play.Seconds(1f);
		Assert.True(s.rvDrive.transform.position.x > rvStart);
		Assert.False(s.uiCamera.enabled);
		s.UntilRunning();
		Assert.Equal(1, s.Lane);
		Assert.InRange(s.player.transform.position.x, -0.5f, 0.5f);
		float x = s.player.transform.position.x;
		Play.Seconds(1f);
		// The running speed is about 8 units per second, so one second must cover 7 to 9 units.
		Assert.InRange(s.player.transform.position.x - x, 7f, 9f);
		// Once the player passes x 142, the start chunk's ground has been recycled. There are
		// still 20 pieces, and none lies before x 91.
		Assert.True(Play.Until(() => s.player.transform.position.x > 142f, 20f));
		Host.RunFrame(Frame);
		Assert.Equal(20, Active("Ground").Count);
		Assert.All(Active("Ground"), g => Assert.True(g.transform.position.x >= 91f));
	}

	[Fact]
	public void MoveChangesLanesJumpsPoundsSlidesAndIsDiverted()
	{
		GameScene s = GameScene.Running(() => { GameScene.Veteran(); GameScene.Gear(InventoryItemTypes.GroundPound); });
		s.SwipeVertical(true);
		Play.Seconds(0.5f);
		// A swipe up moves to lane 2, whose z is one LaneGap. A swipe down returns to lane 1.
		Assert.Equal(2, s.Lane);
		Assert.Equal(GameScene.LaneGap, s.player.transform.position.z, 3);
		s.SwipeVertical(false);
		Play.Seconds(0.5f);
		Assert.Equal(1, s.Lane);

		float top = 0f;
		s.Tap();
		// Requiring a height above 1 before landing makes sure the peak is taken from a real jump.
		Assert.True(Play.Until(() => { top = Mathf.Max(top, s.player.transform.position.y); return top > 1f && s.body.isGrounded; }, 3f));
		Assert.True(top > 2f);

		// The first tap jumps and the second, in the air, pounds. The nano spawned 1 unit ahead is
		// found dead one frame after landing.
		s.Tap();
		s.Tap();
		Enemy pounded = s.Spawn("ChopperNano", 1f, 1).GetComponent<Enemy>();
		Assert.True(Play.Until(() => s.body.isGrounded, 3f));
		Host.RunFrame(Frame);
		Assert.False(pounded.enabled);
		Assert.Equal(1, s.stats.RobotsKilled);
		Assert.False(s.IsDead);

		s = GameScene.Running(() => { GameScene.Veteran(); GameScene.Gear(InventoryItemTypes.SlideKick); });
		Enemy kicked = s.Spawn("ChopperNano", 4f, 1).GetComponent<Enemy>();
		// A swipe right slide-kicks, which must kill the nano 4 units ahead within half a second.
		s.SwipeRight();
		Assert.True(s.player.slidekickParticles.isPlaying);
		Play.Seconds(0.5f);
		Assert.False(kicked.enabled);
		Assert.Equal(1, s.stats.RobotsKilled);
		Assert.False(s.IsDead);

		Play.Seconds(1f);
		// A lane diverter in lane 1 must push the player out of that lane.
		s.Spawn("LaneDiverter", 3f, 1);
		Play.Seconds(1f);
		Assert.NotEqual(1, s.Lane);
	}

	[Fact]
	public void ShootKillsTheNextEnemyInTheLaneAndTheSecondaryFiresUntilEmpty()
	{
		GameScene s = GameScene.Running(() => { GameScene.Veteran(); GameScene.Gear(InventoryItemTypes.SMG_1); });
		Enemy saw = s.Spawn("ChopperSaw", 16f, 1).GetComponent<Enemy>();
		// Shots count only once the saw is engageable, and each shot takes one health.
		Assert.True(Play.Until(() => saw.IsEngageable, 2f));
		s.Tap(s.RightPoint);
		Assert.Equal(saw.maxHealth - 1, saw.Health);
		// A press held from before the pistol is ready again fires once when it is, and only once.
		s.Hold(s.RightPoint, 0.5f);
		Assert.Equal(saw.maxHealth - 2, saw.Health);
		Assert.True(Play.Until(() =>
		{
			s.Tap(s.RightPoint);
			return !saw.enabled;
		}, 2f));
		// The rewards are nuts equal to nutReward and XP equal to nutReward times
		// rankPointsToNuts, truncated to an int. For example, 10 nuts at 1.5 give 15.
		Assert.Equal(saw.nutReward, s.stats.NutsTotal);
		Assert.Equal((int)(saw.nutReward * RankPointManager.rankPointsToNuts), s.stats.KillXPTotal);
		Assert.Equal(1, s.stats.EnemyKillCounts[(int)Enemy.EnemyTypes.ChopperSaw]);
		Play.Seconds(1f);
		// The level bar shows levelReward as a fraction of 100, so 20 gives 0.2, checked to two
		// digits.
		Assert.Equal(saw.levelReward / 100f, s.ui.levelBarFanfare.customProgressBarMat.GetFloat("_Progress"), 2);
		Assert.False(s.IsDead);

		s.Spawn("WeaponCrate", 6f, 1);
		// Up to 80 seconds of play are allowed for the crate to hand over its weapon.
		Assert.True(Play.Until(() => s.player.CurrSecondary != null, 80f));
		Weapon smg = s.player.CurrSecondary;
		Assert.Equal(smg.maxAmmoCapacity, smg.RemainingAmmoCount);
		// Holding the secondary must empty the SMG within ten seconds. After that, the primary
		// must be selected again.
		Assert.True(s.HoldSecondary(() => smg.RemainingAmmoCount == 0, 10f));
		Assert.True(Play.Until(() => s.player.IsPrimaryWeaponSelected, 1f));
		Assert.False(s.IsDead);
	}

	[Fact]
	public void DeathOffersRevivePaidRevivalBouncesThenTheRVTakesThePlayerBackToTheMenus()
	{
		// Five hard currency are given here to pay for the revive.
		GameScene s = GameScene.Running(() => { GameScene.Veteran(); PlayerStats.Instance.IncTotalHardCurrency(5, true); });
		List<string> loads = new List<string>();
		Application.LevelLoadRequested += (name, additive) => loads.Add(name + (additive ? "+" : string.Empty));
		s.Spawn("Barrier", 3f, 1);
		Assert.True(Play.Until(() => s.IsDead, 2f));
		Host.RunFrame(Frame);
		// One frame after the death, the revive popup is showing.
		Assert.True(s.powerupMenu.revivePopupContainer.activeSelf);
		float diedAt = s.player.transform.position.x;
		int bonds = PlayerStats.Instance.TotalHardCurrency;
		s.Click(s.reviveBtn.buyButton);
		Assert.False(s.IsDead);
		Assert.True(s.player.IsInvincibility);
		// The revive costs the item's price in hard currency.
		Assert.Equal(bonds - s.reviveBtn.InvItem.Price, PlayerStats.Instance.TotalHardCurrency);
		Play.Seconds(0.5f);
		// Within half a second the player is set back behind the point where it died.
		Assert.True(s.player.transform.position.x < diedAt);
		Assert.False(s.IsDead);

		Play.Seconds(4f);
		Assert.False(s.player.IsInvincibility);
		s.Spawn("DeathPit", -4f, 1, 2.5f);
		Assert.True(Play.Until(() => s.IsDead, 2f));
		// Real time is measured because game time may be slowed. The RV pickup must appear 2.8 to
		// 3.3 seconds after the death.
		float startReal = Time.realtimeSinceStartup;
		Assert.True(Play.Until(() => s.rvPickup.activeSelf, 5f));
		Assert.InRange(Time.realtimeSinceStartup - startReal, 2.8f, 3.3f);
		Assert.True(s.stats.StatsComplete);
		Assert.False(s.uiCamera.enabled);
		Assert.True(Play.Until(() => loads.Count > 0, 2f));
		Assert.Equal(new[] { "Menus+" }, loads);
	}

	[Fact]
	public void DeathDuringTheTutorialRestartsTheRun()
	{
		// The setup only raises the playthrough count, so the run still counts as being in the
		// tutorial.
		GameScene s = GameScene.Running(SaveData.IncPlaythroughCount);
		// With no secondary weapon to give, a crate just vanishes.
		GameObject crate = s.Spawn("WeaponCrate", 2f, 1);
		Assert.True(Play.Until(() => !crate.activeSelf, 1f));
		s.Spawn("Barrier", 3f, 1);
		Assert.True(Play.Until(() => s.IsDead, 2f));
		// No revive is offered. Manual updates turn off, and the run restarts with the player
		// alive at x 0.
		Assert.False(s.powerupMenu.revivePopupContainer.activeSelf);
		Assert.True(Play.Until(() => !PrimaryController.playAllManualUpdates, 2f));
		Assert.False(s.IsDead);
		s.UntilRunning();
		Assert.InRange(s.player.transform.position.x, -0.5f, 0.5f);
		// Built again in the new run, that crate waits to be opened.
		Assert.Same(crate, s.Spawn("WeaponCrate", 40f, 1));
		Play.Seconds(1.5f);
		Assert.Null(s.player.CurrSecondary);
		Play.NoErrors();
	}

	[Fact]
	public void PauseStopsTimeResumeGoesOnQuitGoesBackToTheMenusOrTheTitle()
	{
		GameScene s = GameScene.Running(GameScene.Veteran);
		List<string> loads = new List<string>();
		Application.LevelLoadRequested += (name, additive) => loads.Add(name + (additive ? "+" : string.Empty));
		// Escape pauses the game: the time scale drops to 0, the pause screen shows, and the
		// player does not move for a second.
		Play.Key(KeyCode.Escape);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(s.ui.pauseScreen.activeSelf);
		float x = s.player.transform.position.x;
		Play.Seconds(1f);
		Assert.Equal(x, s.player.transform.position.x);
		s.Click(s.ui.resumeBtn);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(s.ui.pauseScreen.activeSelf);
		Play.Seconds(0.5f);
		// After resume the player runs at full speed, covering more than 3 units in half a second.
		Assert.True(s.player.transform.position.x > x + 3f);

		// The on-screen pause button pauses too. Quit restores the time scale before the additive
		// Menus load, which is recorded one frame later.
		s.Tap(s.ScreenOf(s.pauseButton));
		Assert.Equal(0f, Time.timeScale);
		s.Click(s.ui.quitBtn);
		Assert.Equal(1f, Time.timeScale);
		Host.RunFrame(Frame);
		Assert.Equal(new[] { "Menus+" }, loads);

		// A run without Veteran quits through the loader scene to the title instead, and
		// WeaponManager is gone.
		s = GameScene.Running();
		loads.Clear();
		Application.LevelLoadRequested += (name, additive) => loads.Add(name + (additive ? "+" : string.Empty));
		Play.Key(KeyCode.Escape);
		s.Click(s.ui.quitBtn);
		Assert.Equal(new[] { "LoaderIntermediateAndroid" }, loads);
		Assert.Equal("TitleScreen", GlobalStorage.Instance.LoaderIntermediateSceneName);
		Assert.Null(Object.FindObjectOfType(typeof(WeaponManager)));
	}

	[Theory]
	[InlineData(InventoryItemTypes.Unset, 5, false)]
	[InlineData(InventoryItemTypes.Diamonds, 25, false)]
	[InlineData(InventoryItemTypes.Magnetic, 5, true)]
	public void NutsCountIntoTheRunWithDiamondsAndMagnetsChangingValueAndPull(InventoryItemTypes gear, int nutValue, bool pulls)
	{
		GameScene s = GameScene.Running(() =>
		{
			GameScene.Veteran();
			if (gear != InventoryItemTypes.Unset)
			{
				GameScene.Gear(gear);
			}
		});
		// Three nuts lie in the middle lane before x 20 and nut lines in the other lanes after it.
		Assert.True(Play.Until(() => s.player.transform.position.x > 20f, 5f));
		Assert.Equal(s.stats.NutsTotal.ToString(), s.ui.nutCountTextMesh.text);
		// Without a magnet, only the three middle-lane nuts are collected by x 20, so the total
		// stays at three times the nut value, 75 with diamonds. The magnet pulls in more from the
		// other lanes.
		Assert.Equal(pulls, s.stats.NutsTotal > 3 * nutValue);
		Assert.True(Play.Until(() => s.player.transform.position.x > 55f, 5f));
		Assert.Equal(pulls, s.stats.NutsTotal > 3 * nutValue);
		// Every nut is worth nutValue, so the total must be a multiple of it.
		Assert.Equal(0, s.stats.NutsTotal % nutValue);
	}

	[Fact]
	public void CrateStopsTimeShowsAnUnlockedWeaponLoadsItFullAndUsesUpAConsumable()
	{
		// One SMG_1 is earned before the run, so the crate has a weapon to give.
		GameScene s = GameScene.Running(() => { GameScene.Veteran(); GlobalStorage.Instance.InventoryMaster.GetItemByType(InventoryItemTypes.SMG_1).Earn(1); });
		InventoryItem smgItem = GlobalStorage.Instance.InventoryMaster.GetItemByType(InventoryItemTypes.SMG_1);
		s.Spawn("WeaponCrate", 4f, 1);
		Assert.True(Play.Until(() => Time.timeScale < 1f, 2f));
		// The crate slows time to the slow game-play scale instead of stopping it, and manual
		// updates stay off.
		Assert.Equal(TimeManager.SLOW_GAME_PLAY_TIME_SCALE, Time.timeScale);
		Assert.False(PrimaryController.playAllManualUpdates);
		Assert.True(Play.Until(() => s.player.CurrSecondary != null, 80f));
		// Once the weapon is handed over, the time scale is back at 1.
		Assert.Equal(1f, Time.timeScale);
		Weapon smg = s.player.CurrSecondary;
		Assert.Equal(InventoryItemTypes.SMG_1, smg.InvItemType);
		Assert.Equal(smg.maxAmmoCapacity, smg.RemainingAmmoCount);
		Assert.Same(smg.weaponGraphic, s.ui.secondaryWeaponGraphic.material.mainTexture);
		Assert.Equal(smg.maxAmmoCapacity.ToString(), s.ui.secondaryAmmoCountTextMesh.text);
		// The earned SMG is used up. The unlocked secondary weapons are still the single
		// Blunderbuss_1.
		Assert.Equal(0, smgItem.Quantity);
		Assert.Equal(InventoryItemTypes.Blunderbuss_1, WeaponManager.Instance.GetUnlockedSecondaryWeapon(0).InvItemType);
		Assert.Equal(1, WeaponManager.Instance.NumOfUnlockedSecondaryWeapons);
	}

	[Fact]
	public void PowerupsAreBoughtThroughTheButtonCrateDeliveryAndDaBeatNotEnoughShowsTheDialog()
	{
		// With 750 nuts, the crate costs 250 and da beat takes the remaining 500. A third purchase
		// then cannot be paid for.
		GameScene s = GameScene.Running(() => { GameScene.Veteran(); PlayerStats.Instance.IncTotalNuts(750, true); });
		s.Tap(s.ScreenOf(s.powerupButton));
		Assert.True(s.powerupMenu.gameObject.activeSelf);
		s.Click(s.crateBtn.buyButton);
		Assert.False(s.powerupMenu.gameObject.activeSelf);
		Assert.Equal(500, PlayerStats.Instance.TotalNuts);
		// The crate is delivered about 9 units ahead of the player.
		Assert.Contains(Active("WeaponCrate"), c => Mathf.Abs(c.transform.position.x - s.player.transform.position.x - 9f) < 1f);

		// The saw is in lane 0, not the player's lane, yet da beat must still kill it.
		Enemy saw = s.Spawn("ChopperSaw", 18f, 0).GetComponent<Enemy>();
		s.Tap(s.ScreenOf(s.powerupButton));
		s.Click(s.beatBtn.buyButton);
		Assert.Equal(0, PlayerStats.Instance.TotalNuts);
		Assert.True(s.daBeat.gameObject.activeSelf);
		Assert.True(Play.Until(() => !saw.enabled, 2.5f));
		Assert.True(Play.Until(() => !s.daBeat.gameObject.activeSelf, 10f));

		s.Tap(s.ScreenOf(s.powerupButton));
		s.Click(s.beatBtn.buyButton);
		Play.Seconds(0.5f);
		// With no nuts left, buying da beat brings up the dialog and does not start it.
		Assert.NotNull(Object.FindObjectOfType(typeof(DialogBox)));
		Assert.False(s.daBeat.gameObject.activeSelf);
	}

	[Fact]
	public void TutorialTriggerStopsTimeUntilATap()
	{
		GameScene s = GameScene.Running();
		// The tutorial popup freezes time, so the player's position does not change over a second.
		Assert.True(Play.Until(() => Time.timeScale == 0f, 4f));
		Assert.NotNull(Object.FindObjectOfType(typeof(Tutorial)));
		float x = s.player.transform.position.x;
		Play.Seconds(1f);
		Assert.Equal(x, s.player.transform.position.x);
		s.Tap();
		// Time is back at full scale two frames after the tap.
		Host.RunFrame(Frame);
		Host.RunFrame(Frame);
		Assert.Equal(1f, Time.timeScale);
		Play.Seconds(0.5f);
		Assert.True(s.player.transform.position.x > x + 3f);
	}
}
