/*
 * Keeps the running totals for one outing: nuts, kill XP, robots killed per enemy type, elapsed
 * time and a level counter that fills toward a fixed 100-point threshold. Init resets everything
 * and pushes the starting values to the UI. Later calls update the totals and, where a
 * uiController is set, refresh the display. The static instance is set in Awake, so other code can
 * reach it only after this object has awoken.
 */
using UnityEngine;
using System.Collections;

public class GameStats : MonoBehaviour {
	/// <summary>
	/// Points to the most recently awoken GameStats.
	/// </summary>
	public static GameStats instance;
	
	public UIController uiController;

	/// <summary>
	/// Has one slot per enemy type and is indexed by casting Enemy.EnemyTypes to int in KillRobot.
	/// </summary>
	private int[] enemyKillCounts = new int[Enemy.NUM_OF_ENEMY_TYPES];
	
	private int nutsTotal;
	private int killXPTotal;
	private int robotsKilledTotal;
	private int currProgressLevel;
	private float nextLevelProgressAmount;
	private int nextLevelProgressMax;
	
	private float outingStartTime;
	private float outingDuration;
	
	private bool statsComplete;

	public bool StatsComplete {
		get {
			return statsComplete;
		}
		set {
			statsComplete = value;
		}
	}

	public int NutsTotal {
		get { return nutsTotal; }
	}
	
	public int KillXPTotal {
		get { return killXPTotal; }
	}
	
	public int RobotsKilled {
		get { return robotsKilledTotal; }
	}

	public int[] EnemyKillCounts {
		get { return enemyKillCounts; }
	}
	
	public int ProgressLevel {
		get { return currProgressLevel; }
	}
	
	public float OutingDuration {
		get { return outingDuration; }
	}
	
	private void Awake() {
		instance = this;
	}
	
	public void Init() {
		statsComplete = false;
		
		nutsTotal = 0;
		killXPTotal = 0;
		robotsKilledTotal = 0;
		// The level starts at 1 with 0 of 100 progress, so the bar begins empty.
		currProgressLevel = 1;
		nextLevelProgressAmount = 0f;
		nextLevelProgressMax = 100;
		
		if(uiController != null) {
			uiController.UpdateNutCount(nutsTotal);
			uiController.UpdateLevelProgress(currProgressLevel, nextLevelProgressAmount / nextLevelProgressMax, false);
			
			uiController.UpdateRemainingSecondaryAmmoCount(0);
		}

		for(int i = 0; i < enemyKillCounts.Length; i++) {
			enemyKillCounts[i] = 0;
		}
	}
	
	public void AddNuts(int amount) {
		nutsTotal += amount;
		
		if(uiController != null) {
			uiController.UpdateNutCount(nutsTotal);
		}
	}

	public void AddKillXP(int amount) {
		killXPTotal += amount;
	}
	
	/// <summary>
	/// Increments both that type's slot and the overall robot count.
	/// </summary>
	public void KillRobot(Enemy.EnemyTypes enemyType) {
		enemyKillCounts[(int)enemyType] += 1;
		
		robotsKilledTotal += 1;
	}

	public void StartCountingDuration() {
		outingStartTime = Time.time;
	}
	
	/// <summary>
	/// Gives the Time.time difference since StartCountingDuration. That call must come first, or
	/// the start time is 0 or stale.
	/// </summary>
	public void FinishCountingDuration() {
		outingDuration = Time.time - outingStartTime;
	}
	
	/// <summary>
	/// Progress is floored at 0, and a decrease never lowers the level. Overflow can pass several
	/// levels. Example: adding 250 at 0 of 100 raises the level twice, leaves 50 and starts two
	/// fanfare coroutines.
	/// </summary>
	public void UpdateNextLevelProgressAmount(float amount, bool decrease) {
		nextLevelProgressAmount += amount;
		
		if(nextLevelProgressAmount < 0) nextLevelProgressAmount = 0;
		
		while(nextLevelProgressAmount >= nextLevelProgressMax) {
			currProgressLevel += 1;
			nextLevelProgressAmount -= nextLevelProgressMax;

			StartCoroutine(WaitAndPlayLevelUpFanfare());
		}
		
		if(uiController != null) {
			uiController.UpdateLevelProgress(currProgressLevel, nextLevelProgressAmount / nextLevelProgressMax, decrease);
		}
		// Only negative amounts flash the bar. The decrease flag only reaches UpdateLevelProgress.
		if(amount < 0 && uiController != null) {
			uiController.FlashLevelProgress();
		}
	}

	/// <summary>
	/// The fanfare is delayed one frame after the level-up. Unlike the progress update above, it
	/// does not check uiController for null.
	/// </summary>
	private IEnumerator WaitAndPlayLevelUpFanfare() {
		yield return null;
	
		AudioManager.Instance.Play(SoundsGeneral.Instance.levelUp);
		
		uiController.LevelUp();
	}
	
	public void UpdateRemainingSecondaryAmmo(int remainingAmmo) {
		uiController.UpdateRemainingSecondaryAmmoCount(remainingAmmo);
	}

	public void SetSecondaryWeaponButtonGraphic(Texture2D tex) {
		uiController.SetSecondaryWeaponButtonGraphic(tex);
	}
	
	public void UpdateDebugLevelChunkName(string name) {
		uiController.UpdateDebugLevelChunkName(name);
	}
	
	
	/// <summary>
	/// Adds exactly the points still missing, so the loop above raises the level by one and leaves
	/// 0 progress.
	/// </summary>
	public void DebugGoUpToNextLevel() {
		UpdateNextLevelProgressAmount(nextLevelProgressMax - nextLevelProgressAmount, false);
	}
	/// <summary>
	/// Changes the level only, with no UI refresh and no change to progress.
	/// </summary>
	public void DebugSetLvl(int lvl) {
		currProgressLevel = lvl;
	}
	
	public void SkipToOilfields() {
		currProgressLevel = RankRequired(2);
		// Adding 0 leaves progress unchanged but pushes the new level to the UI.
		UpdateNextLevelProgressAmount(0, false);
	}
	/// <summary>
	/// Returns the sum of the world's per-difficulty level counts plus one. For {3, 4, 5} that is
	/// 13. The world must be 1 or 2, since the lookup returns null for any other value.
	/// </summary>
	public int RankRequired(int world) {
		int[] lvlPerDifficulty = GlobalStorage.Instance.GeneralData.GetLvlsPerDifficultyByWorld(world);
		int count = 0;
		for (int i = 0; i < lvlPerDifficulty.Length; i++) {
			count += lvlPerDifficulty[i];
		}
		count += 1;
		return count;
	}
}
