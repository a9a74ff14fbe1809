/*
 * Drives weapons and enemies through a running run: each test starts a run with GameScene.Running,
 * spawns enemies or a weapon crate at a distance ahead and in a lane, waits with Play.Until for
 * some state, then fires, taps or waits and checks health, ammo, positions or run stats. Armed is
 * the shared setup for the weapon tests and returns only once the crate has handed over the
 * requested secondary weapon. Play.Until returns false on timeout instead of throwing, so every
 * wait sits inside Assert.True and a missed state fails at that wait.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The run's weapons and enemies, driven by a player's touches on the "PrimaryGame" scene.</summary>
public class RunCombatTests
{
	/// <summary>
	/// One frame step, used where a test needs exactly one more frame after a wait.
	/// </summary>
	const float Frame = GameScene.Frame;

	/// <summary>A veteran run with that weapon rented, taken from a crate as the secondary weapon.</summary>
	static GameScene Armed(InventoryItemTypes weapon)
	{
		// Both setup calls go in the callback that Running takes; the spawn and waits below act on
		// the run it returns.
		GameScene s = GameScene.Running(() => { GameScene.Veteran(); GameScene.Gear(weapon); });
		s.Spawn("WeaponCrate", 4f, 1);
		// At most 80 s, i.e. 2400 frames of 1/30 s; Until checks the condition once more after the
		// last frame.
		Assert.True(Play.Until(() => s.player.CurrSecondary != null, 80f));
		// Later assertions read damage and ammo from CurrSecondary, so it must be the weapon
		// passed in.
		Assert.Equal(weapon, s.player.CurrSecondary.InvItemType);
		return s;
	}

	/// <summary>A short tap on the secondary fire button.</summary>
	static void FireSecondary(GameScene s)
	{
		// A hold of zero seconds whose callback returns true; the held-fire test instead passes a
		// callback returning false over 0.5 s.
		s.HoldSecondary(() => true, 0f);
	}

	/// <summary>
	/// Spawns by prefab name and returns its Enemy component; height is only set by the DrillerBot
	/// tests, which use -3.
	/// </summary>
	static Enemy Enemy(GameScene s, string prefab, float ahead, int lane, float height = 0f)
	{
		return s.Spawn(prefab, ahead, lane, height).GetComponent<Enemy>();
	}

	[Fact]
	public void SmgFiresABurstOfThreeRoundsPerTap()
	{
		GameScene s = Armed(InventoryItemTypes.SMG_1);
		Weapon smg = s.player.CurrSecondary;
		Enemy gorilla = Enemy(s, "Gorilla", 20f, 1);
		Assert.True(Play.Until(() => gorilla.IsEngageable, 2f));
		FireSecondary(s);
		Play.Seconds(0.3f);
		// Each round takes one health here, so with a capacity of 30 both the ammo count and the
		// HUD text would read 27.
		Assert.Equal(gorilla.maxHealth - 3, gorilla.Health);
		Assert.Equal(smg.maxAmmoCapacity - 3, smg.RemainingAmmoCount);
		Assert.Equal((smg.maxAmmoCapacity - 3).ToString(), s.ui.secondaryAmmoCountTextMesh.text);
	}

	/// <summary>
	/// gap puts the second gorilla that far behind the first; only the M16 case expects the rear
	/// one left at full health.
	/// </summary>
	[Theory]
	[InlineData(InventoryItemTypes.Sniper_1, 8f, true)]
	[InlineData(InventoryItemTypes.RPG_1, 3f, true)]
	[InlineData(InventoryItemTypes.Cannon_1, 1.5f, true)]
	[InlineData(InventoryItemTypes.M16_1, 3f, false)]
	public void SniperPiercesRocketAndShellBlastTheEnemyBehindAPlainShotDoesNot(InventoryItemTypes weapon, float gap, bool behindHit)
	{
		GameScene s = Armed(weapon);
		// Cast to int because Health is compared as a whole number.
		int damage = (int)s.player.CurrSecondary.damage;
		Enemy front = Enemy(s, "Gorilla", 20f, 1);
		Enemy behind = Enemy(s, "Gorilla", 20f + gap, 1);
		Assert.True(Play.Until(() => front.IsEngageable && behind.IsEngageable, 2f));
		FireSecondary(s);
		// Waits for the first hit, then 0.3 s more so a late hit on the rear gorilla would still
		// show.
		Assert.True(Play.Until(() => front.Health < front.maxHealth, 2f));
		Play.Seconds(0.3f);
		Assert.Equal(front.maxHealth - damage, front.Health);
		Assert.Equal(behindHit ? behind.maxHealth - damage : behind.maxHealth, behind.Health);
	}

	/// <summary>
	/// Under 9 units ahead a shot takes 1 health, under 4 units it takes 4.
	/// </summary>
	[Theory]
	[InlineData(9f, 1)]
	[InlineData(4f, 4)]
	public void SawedOffLosesDamageWithDistance(float distance, int damage)
	{
		GameScene s = Armed(InventoryItemTypes.SawedOff_1);
		Enemy gorilla = Enemy(s, "Gorilla", 16f, 1);
		Assert.True(Play.Until(() => gorilla.transform.position.x - s.player.transform.position.x < distance, 3f));
		FireSecondary(s);
		// No frames run between FireSecondary and this check, so the hit must land within the
		// frames FireSecondary itself runs.
		Assert.Equal(gorilla.maxHealth - damage, gorilla.Health);
	}

	[Theory]
	[InlineData(InventoryItemTypes.Flamethrower_1, false)]
	[InlineData(InventoryItemTypes.FreezeRay_1, true)]
	public void FlamethrowerAndFreezeRayFireWhileHeldAndTheFreezeRaySlows(InventoryItemTypes weapon, bool slows)
	{
		GameScene s = Armed(weapon);
		Weapon gun = s.player.CurrSecondary;
		// The flamethrower holds several particle systems; the first one stands for its beam.
		ParticleSystem beam = gun is FreezeRay ? ((FreezeRay)gun).particles : ((Flamethrower)gun).particles[0];
		Enemy gorilla = Enemy(s, "Gorilla", 9f, 1);
		Assert.True(Play.Until(() => gorilla.IsEngageable, 1f));
		float x = gorilla.transform.position.x;
		bool playing = false;
		s.HoldSecondary(() =>
		{
			// Sampled on each call, so playing ends as the beam's state during the hold.
			playing = beam.isPlaying;
			return false;
		}, 0.5f);
		// Measured at release, before the extra frame below, so it covers only the held time.
		float moved = x - gorilla.transform.position.x;
		Host.RunFrame(Frame);
		// Half a second of holding spends between 4 and 8 ammo, and each unit spent is one point
		// of health lost.
		Assert.InRange(gun.maxAmmoCapacity - gun.RemainingAmmoCount, 4, 8);
		Assert.Equal(gun.maxAmmoCapacity - gun.RemainingAmmoCount, gorilla.maxHealth - gorilla.Health);
		Assert.True(playing);
		Assert.False(beam.isPlaying);
		// The frozen gorilla moves less than 1 unit over the hold; the burned one moves further.
		Assert.Equal(slows, moved < 1f);
	}

	[Theory]
	[InlineData(InventoryItemTypes.SMG_2, 3)]
	[InlineData(InventoryItemTypes.Sniper_2, 5)]
	[InlineData(InventoryItemTypes.Cannon_2, 3)]
	public void MarkIIWeaponsHitTheNextEnemyInEveryLane(InventoryItemTypes weapon, int damage)
	{
		GameScene s = Armed(weapon);
		// The lane-1 target stands further back at 20, and lane 2 holds a TankBot rather than a
		// gorilla.
		Enemy[] targets = new[] { Enemy(s, "Gorilla", 14f, 0), Enemy(s, "Gorilla", 20f, 1), Enemy(s, "TankBot", 14f, 2) };
		Assert.True(Play.Until(() => targets.All(g => g.IsEngageable), 2f));
		FireSecondary(s);
		Play.Seconds(0.3f);
		Assert.All(targets, g => Assert.Equal(g.maxHealth - damage, g.Health));
	}

	/// <summary>
	/// Positive while the enemy is ahead of the player along x.
	/// </summary>
	static float Ahead(GameScene s, Component enemy)
	{
		return enemy.transform.position.x - s.player.transform.position.x;
	}

	[Fact]
	public void TankBotChargesOnlyInThePlayersLaneThenItsLaserKills()
	{
		GameScene s = GameScene.Running(GameScene.Veteran);
		TankBotEnemy aside = (TankBotEnemy)Enemy(s, "TankBot", 30f, 0);
		TankBotEnemy tank = (TankBotEnemy)Enemy(s, "TankBot", 30f, 1);
		// The indicator shows once the tank in the player's lane is 15 to 17 units ahead; the
		// laser collider is still off at that moment.
		Assert.True(Play.Until(() => tank.indicator.gameObject.activeSelf, 3f));
		Assert.InRange(Ahead(s, tank), 15f, 17f);
		Assert.False(tank.laserTriggerCollider.enabled);
		Assert.True(Play.Until(() => tank.laserTriggerCollider.enabled, 1.5f));
		// The laser turns on while the tank is still over 3 units away, and the player dies within
		// 0.3 s after.
		Assert.True(Ahead(s, tank) > 3f);
		Assert.True(Play.Until(() => s.IsDead, 0.3f));
		Assert.False(aside.indicator.gameObject.activeSelf);
		Assert.False(aside.laserTriggerCollider.enabled);
	}

	[Fact]
	public void SuppressorWalksThenStandsAndShootsThePlayer()
	{
		GameScene s = GameScene.Running(GameScene.Veteran);
		SuppressorEnemy supp = (SuppressorEnemy)Enemy(s, "Suppressor", 30f, 1);
		Assert.True(Play.Until(() => supp.IsVisible, 1f));
		float x = supp.transform.position.x;
		Play.Seconds(1f);
		// About 2 units per second while walking.
		Assert.InRange(x - supp.transform.position.x, 1.5f, 2.5f);
		Assert.False(s.IsDead);
		Assert.True(Play.Until(() => !supp.shouldApplyForwardMotion, 1f));
		x = supp.transform.position.x;
		Assert.True(Play.Until(() => s.IsDead, 0.6f));
		// Once forward motion stops the suppressor stays put and kills the player from over 5
		// units away.
		Assert.Equal(x, supp.transform.position.x);
		Assert.True(Ahead(s, supp) > 5f);
	}

	[Fact]
	public void DrillerBotRisesOnlyWhenThePlayersLaneNears()
	{
		GameScene s = GameScene.Running(GameScene.Veteran);
		DrillerBotEnemy aside = (DrillerBotEnemy)Enemy(s, "DrillerBot", 30f, 0, -3f);
		DrillerBotEnemy driller = (DrillerBotEnemy)Enemy(s, "DrillerBot", 30f, 1, -3f);
		// Spawned at height -3, the driller is visible before it is engageable or its body
		// renders.
		Assert.True(Play.Until(() => driller.IsVisible, 1f));
		Assert.False(driller.IsEngageable);
		Assert.False(driller.bodyRenderer.enabled);
		Assert.True(Play.Until(() => driller.IsEngageable, 3f));
		Assert.InRange(Ahead(s, driller), 13f, 14f);
		Assert.True(driller.bodyRenderer.enabled);
		Play.Seconds(1.1f);
		// After 1.1 s of rising it sits at ground height, while the lane-0 driller stays at -3.
		Assert.Equal(0f, driller.transform.position.y, 2);
		Assert.False(aside.IsEngageable);
		Assert.Equal(-3f, aside.transform.position.y, 2);
	}

	[Fact]
	public void GorillaWalksAtHalfSpeedUntilNearThenAtFullSpeed()
	{
		GameScene s = GameScene.Running(GameScene.Veteran);
		GorillaEnemy gorilla = (GorillaEnemy)Enemy(s, "Gorilla", 60f, 2);
		Assert.True(Play.Until(() => gorilla.IsVisible, 6f));
		Assert.True(Ahead(s, gorilla) > 23f);
		float x = gorilla.transform.position.x;
		Play.Seconds(0.3f);
		// Units per second over 0.3 s; with a forwardMotionSpeed of 6, fast would cover 1.8 units
		// and slow 0.9.
		float slow = (x - gorilla.transform.position.x) / 0.3f;
		Assert.True(Play.Until(() => Ahead(s, gorilla) < 21f, 4f));
		x = gorilla.transform.position.x;
		Play.Seconds(0.3f);
		float fast = (x - gorilla.transform.position.x) / 0.3f;
		Assert.Equal(gorilla.forwardMotionSpeed, fast, 1);
		Assert.Equal(fast / 2f, slow, 1);
	}

	[Fact]
	public void ChoppersStartTheirAnimationsWhenNearAndTheSawAlternates()
	{
		GameScene s = GameScene.Running(GameScene.Veteran);
		// Spaced at 40, 70 and 110 so each chopper comes near in turn and is checked alone.
		ChopperNanoEnemy nano = (ChopperNanoEnemy)Enemy(s, "ChopperNano", 40f, 2);
		ChopperEnemy mini = (ChopperEnemy)Enemy(s, "ChopperMini", 70f, 2);
		ChopperSawEnemy saw = (ChopperSawEnemy)Enemy(s, "ChopperSaw", 110f, 0);
		foreach (Enemy chopper in new Enemy[] { nano, mini })
		{
			Animation anim = chopper.GetComponent<Animation>();
			Assert.True(Play.Until(() => chopper.IsVisible, 6f));
			Assert.False(anim.isPlaying);
			Assert.True(Play.Until(() => anim.isPlaying, 2f));
			Assert.InRange(Ahead(s, chopper), 18f, 22f);
		}
		Assert.True(Play.Until(() => saw.IsVisible, 6f));
		Host.RunFrame(Frame);
		Assert.True(saw.anim.IsPlaying("saw"));
		Play.Seconds(1.3f);
		Assert.True(saw.anim.IsPlaying("jump"));
	}

	[Fact]
	public void ShotBarrelExplodesAndDamagesTheEnemiesAround()
	{
		GameScene s = GameScene.Running(GameScene.Veteran);
		Enemy barrel = Enemy(s, "ExplodingBarrel", 18f, 1);
		// near stands 3 units behind the barrel and far 12, so only near is within the blast.
		Enemy near = Enemy(s, "Gorilla", 21f, 1);
		Enemy far = Enemy(s, "Gorilla", 30f, 1);
		Assert.True(Play.Until(() => barrel.IsEngageable && near.IsEngageable, 2f));
		s.Tap(s.RightPoint);
		// Checked right after the tap, with no extra frame, so the barrel is disabled by the shot
		// itself.
		Assert.False(barrel.enabled);
		Assert.True(Play.Until(() => near.Health < near.maxHealth, 1f));
		Play.Seconds(0.3f);
		Assert.Equal(far.maxHealth, far.Health);
	}

	[Fact]
	public void AnEngageableEnemyPassedByCostsLevelProgressAHiddenDrillerDoesNot()
	{
		GameScene s = GameScene.Running(GameScene.Veteran);
		Enemy saw = Enemy(s, "ChopperSaw", 16f, 1);
		Assert.True(Play.Until(() => saw.IsEngageable, 2f));
		// Taps every frame until the saw is disabled, giving the levelReward counted below.
		Assert.True(Play.Until(() =>
		{
			s.Tap(s.RightPoint);
			return !saw.enabled;
		}, 2f));
		Enemy passed = Enemy(s, "ChopperNano", 20f, 0);
		Enemy hidden = Enemy(s, "DrillerBot", 20f, 2, -3f);
		Assert.True(Play.Until(() => passed.IsEngageable && hidden.IsVisible, 2f));
		Assert.True(Play.Until(() => !passed.enabled && !hidden.enabled, 5f));
		Play.Seconds(1f);
		// With a reward of 10 and a penalty of 5, the bar's _Progress reads 0.05.
		Assert.Equal((saw.levelReward - passed.levelPenalty) / 100f, s.ui.levelBarFanfare.customProgressBarMat.GetFloat("_Progress"), 2);
	}

	[Fact]
	public void AnEnemyRunIntoKillsThePlayerWhileInvincibleItDiesUnrewardedABarrelAlwaysDies()
	{
		// The 5 hard currency pays for the revive clicked below.
		GameScene s = GameScene.Running(() => { GameScene.Veteran(); PlayerStats.Instance.IncTotalHardCurrency(5, true); });
		Enemy killer = Enemy(s, "ChopperSaw", 4f, 1);
		Assert.True(Play.Until(() => s.IsDead, 2f));
		Assert.True(killer.enabled);
		Host.RunFrame(Frame);
		s.Click(s.reviveBtn.buyButton);
		Assert.True(s.player.IsInvincibility);
		Enemy saw = Enemy(s, "ChopperSaw", 8f, 1);
		Assert.True(Play.Until(() => !saw.enabled && !killer.enabled, 3f));
		Assert.False(s.IsDead);
		Assert.Equal(0, s.stats.KillXPTotal);
		// Both saws count as robots killed but give no kill XP, since one was run into while
		// invincible.
		Assert.Equal(2, s.stats.RobotsKilled);

		Assert.True(Play.Until(() => !s.player.IsInvincibility, 5f));
		Enemy barrel = Enemy(s, "ExplodingBarrel", 4f, 1);
		Assert.True(Play.Until(() => s.IsDead, 2f));
		Assert.False(barrel.enabled);
		Assert.Equal(0, s.stats.KillXPTotal);
		// The barrel run into also counts as a robot killed and, like the saws, gives no XP.
		Assert.Equal(3, s.stats.RobotsKilled);
	}

	[Fact]
	public void ACrateUsesOneOfSeveralConsumableWeaponsAndKeepsItUnlocked()
	{
		GameScene s = GameScene.Running(() => { GameScene.Veteran(); GlobalStorage.Instance.InventoryMaster.GetItemByType(InventoryItemTypes.Sniper_1).Earn(2); });
		s.Spawn("WeaponCrate", 4f, 1);
		Assert.True(Play.Until(() => s.player.CurrSecondary != null, 80f));
		Assert.Equal(InventoryItemTypes.Sniper_1, s.player.CurrSecondary.InvItemType);
		// Two were earned; the crate used one.
		Assert.Equal(1, GlobalStorage.Instance.InventoryMaster.GetItemByType(InventoryItemTypes.Sniper_1).Quantity);
		Assert.Equal(1, WeaponManager.Instance.NumOfUnlockedSecondaryWeapons);
		Assert.Equal(InventoryItemTypes.Sniper_1, WeaponManager.Instance.GetUnlockedSecondaryWeapon(0).InvItemType);
	}
}
