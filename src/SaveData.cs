/*
 * Wraps Unity PlayerPrefs as typed static getters and setters for rank, currency, inventory,
 * tutorials, records, kill ranks, audio settings and the daily-reward streak. Each value lives
 * under a string key constant. Per-item and per-enemy values add the item's Type name or the enemy
 * type's integer to a prefix key, so each one gets its own slot. Booleans are stored as the ints 1
 * and 0, and DateTimes as tick counts held in strings. In this class only ForceSaveToDisk calls
 * PlayerPrefs.Save.
 */
using UnityEngine;
using System;

public class SaveData {

	private const string INVENTORY_ACTIVE_KEY = "InventoryActive";
	private const string INVENTORY_QUANTITY_KEY = "InventoryQuantity";
	private const string INVENTORY_TIME_OF_LAST_PURCHASE_IN_TICKS_KEY = "InventoryTimeOfLastPurchaseInTicks";
	private const string PLAYER_RANK_KEY = "PlayerRank";
	private const string TOTAL_RANK_POINTS_AT_CURRENT_RANK_KEY = "TotalRankPointsAtCurrentRank";
	private const string TOTAL_NUTS_KEY = "TotalNuts";
	private const string TOTAL_HARD_CURRENCY_KEY = "TotalHardCurrency";
	private const string OUTING_TOTAL_NUTS_RECORD = "OutingTotalNutsRecord";
	private const string OUTING_HIGHEST_LEVEL_RECORD = "OutingHighestLevelRecord";
	private const string PLAYTHROUGH_COUNT_KEY = "PlaythroughCount";
	private const string IS_GAMEPLAY_TUTORIAL_COMPLETE_KEY = "IsGameplayTutorialComplete";
	private const string IS_GEAR_TUTORIAL_COMPLETE_KEY = "IsGearTutorialComplete";
	/// <summary>
	/// A prefix, not a full key: the enemy type's integer value is appended, so type 2 reads and
	/// writes the key "EnemyKillRank2".
	/// </summary>
	private const string ENEMY_KILL_RANK_STARTING_KEY = "EnemyKillRank";
	private const string TOTAL_ENEMY_KILLS_AT_CURRENT_KILL_RANK_STARTING_KEY = "TotalEnemyKillsAtCurrentKillRank";
	private const string IS_SOUND_FX_ENABLED_KEY = "IsSoundFxEnabled";
	private const string IS_MUSIC_ENABLED_KEY = "IsMusicEnabled";
	private const string NUM_TIMES_UNTIL_SHOW_RATING = "numTimesUntilShowRating";
	private const string NUM_TIMES_LAUNCHED = "numTimesLaunched";
	private const string TIME_START_DAILY_REWARDS_STREAK = "TimeStartDailyRewardsStreak";
	private const string DAYS_IN_A_ROW_DAILY_REWARDS_STREAK = "DaysInARowDailyRewardsStreak";
	/// <summary>
	/// A day count that only SetArtificialDate and IncrementArtificialDateForwardOneDay change; it
	/// reads 0 until one of them runs.
	/// </summary>
	private const string ARTIFICIAL_DAYS = "ArtificialDays";
	private const string HAS_DONATED_KEY = "HasDonated";
	private const string IS_CRATE_WEAPON_TUTORIAL_COMPLETE_KEY = "IsCrateWeaponTutorialComplete";
	private const string HAS_SPENT_TUTORIAL_NUTS_KEY = "HasSpentTutorialNuts";
	
	/// <summary>
	/// A fresh save starts at rank 1, not 0.
	/// </summary>
	public static int GetPlayerRank() {
		return PlayerPrefs.GetInt(PLAYER_RANK_KEY, 1);
	}
	
	public static void SetPlayerRank(int rank) {
		PlayerPrefs.SetInt(PLAYER_RANK_KEY, rank);
	}
	
	public static int GetTotalRankPointsAtCurrentRank() {
		return PlayerPrefs.GetInt(TOTAL_RANK_POINTS_AT_CURRENT_RANK_KEY, 0);
	}
	
	public static void SetTotalRankPointsAtCurrentRank(int rankPoints) {
		PlayerPrefs.SetInt(TOTAL_RANK_POINTS_AT_CURRENT_RANK_KEY, rankPoints);
	}
	
	public static int GetTotalNuts() {
		return PlayerPrefs.GetInt(TOTAL_NUTS_KEY, 0);
	}
	
	public static void SetTotalNuts(int totalNuts) {
		PlayerPrefs.SetInt(TOTAL_NUTS_KEY, totalNuts);
	}
	
	/// <summary>
	/// A fresh save reports 4 hard currency before anything is written.
	/// </summary>
	public static int GetTotalHardCurrency() {
		return PlayerPrefs.GetInt(TOTAL_HARD_CURRENCY_KEY, 4);
	}
	
	public static void SetTotalHardCurrency(int totalHardCurrency) {
		PlayerPrefs.SetInt(TOTAL_HARD_CURRENCY_KEY, totalHardCurrency);
	}
	
	public static bool GetInventoryActivated(InventoryItem item) {
		// The key is the prefix plus the item's Type as text, so a Type that prints as A uses
		// "InventoryActiveA". A missing key reads 0, which gives false.
		return PlayerPrefs.GetInt(INVENTORY_ACTIVE_KEY + item.Type.ToString()) == 1;
	}
	
	public static void SetInventoryActivated(InventoryItem item) {
		// Only the Activated flag is saved, as 1 or 0, to match the == 1 test in the getter.
		PlayerPrefs.SetInt(INVENTORY_ACTIVE_KEY + item.Type.ToString(), item.Activated ? 1 : 0);
	}
	
	public static int GetInventoryQuantity(InventoryItem item) {
		// No default is passed, so an item that was never saved reads a quantity of 0.
		return PlayerPrefs.GetInt(INVENTORY_QUANTITY_KEY + item.Type.ToString());
	}
	
	public static void SetInventoryQuantity(InventoryItem item) {
		PlayerPrefs.SetInt(INVENTORY_QUANTITY_KEY + item.Type.ToString(), item.Quantity);
	}
	
	public static DateTime GetInventoryTimeOfLastPurchase(InventoryItem item) {
		// Ticks are kept as a decimal string because PlayerPrefs has no 64-bit integer type and
		// SetInt holds only 32 bits.
		string timeOfLastPurchaseInTicks = PlayerPrefs.GetString(INVENTORY_TIME_OF_LAST_PURCHASE_IN_TICKS_KEY + item.Type.ToString(), string.Empty);
		// An empty string means no purchase was ever recorded, and DateTime.MinValue, the earliest
		// possible date, stands for that.
		if(timeOfLastPurchaseInTicks == string.Empty) {
			return DateTime.MinValue;
		} else {
			// long.Parse throws if the stored text is not a number; the setter below writes only
			// the tick count's digits.
			return new DateTime(long.Parse(timeOfLastPurchaseInTicks));
		}
	}
	
	public static void SetInventoryTimeOfLastPurchase(InventoryItem item) {
		// Concatenating with "" turns the tick count into its decimal string, which the getter
		// parses back.
		PlayerPrefs.SetString(INVENTORY_TIME_OF_LAST_PURCHASE_IN_TICKS_KEY + item.Type.ToString(), "" + item.TimeOfLastPurchase.Ticks);
	}
	
	public static int GetOutingTotalNutsRecord() {
		return PlayerPrefs.GetInt(OUTING_TOTAL_NUTS_RECORD, 0);
	}
	
	public static void SetOutingTotalNutsRecord(int totalNuts) {
		PlayerPrefs.SetInt(OUTING_TOTAL_NUTS_RECORD, totalNuts);
	}
	
	public static int GetOutingHighestLevelRecord() {
		return PlayerPrefs.GetInt(OUTING_HIGHEST_LEVEL_RECORD, 0);
	}
	
	public static void SetOutingHighestLevelRecord(int level) {
		PlayerPrefs.SetInt(OUTING_HIGHEST_LEVEL_RECORD, level);
	}
	
	
	public static int GetPlaythroughCount() {
		return PlayerPrefs.GetInt(PLAYTHROUGH_COUNT_KEY, 0);
	}
	
	public static void IncPlaythroughCount() {
		// This reads, adds 1 and writes the count back; the value stays only in PlayerPrefs until
		// ForceSaveToDisk runs.
		PlayerPrefs.SetInt(PLAYTHROUGH_COUNT_KEY, GetPlaythroughCount() + 1);
	}
	
	public static bool GetIsGameplayTutorialComplete() {
		return PlayerPrefs.GetInt(IS_GAMEPLAY_TUTORIAL_COMPLETE_KEY, 0) == 1;
	}
	
	/// <summary>
	/// The tutorial and one-time flags in this class can only be set to 1; nothing here sets them
	/// back to 0 except ClearSavedData.
	/// </summary>
	public static void SetGameplayTutorialComplete() {
		PlayerPrefs.SetInt(IS_GAMEPLAY_TUTORIAL_COMPLETE_KEY, 1);
	}
	
	public static bool GetIsGearTutorialComplete() {
		return PlayerPrefs.GetInt(IS_GEAR_TUTORIAL_COMPLETE_KEY, 0) == 1;
	}
	
	public static void SetIsGearTutorialComplete() {
		PlayerPrefs.SetInt(IS_GEAR_TUTORIAL_COMPLETE_KEY, 1);
	}
	
	public static bool GetIsCrateWeaponTutorialComplete() {
		return PlayerPrefs.GetInt(IS_CRATE_WEAPON_TUTORIAL_COMPLETE_KEY, 0) == 1;
	}
	
	public static void SetIsCrateWeaponTutorialComplete() {
		PlayerPrefs.SetInt(IS_CRATE_WEAPON_TUTORIAL_COMPLETE_KEY, 1);
	}
	
	public static bool GetHasSpentNutsInTutorial() {
		return PlayerPrefs.GetInt(HAS_SPENT_TUTORIAL_NUTS_KEY, 0) == 1;
	}
	
	public static void SetHasSpentNutsInTutorial() {
		PlayerPrefs.SetInt(HAS_SPENT_TUTORIAL_NUTS_KEY, 1);
	}
	
	public static bool GetHasDonated() {
		return PlayerPrefs.GetInt(HAS_DONATED_KEY, 0) == 1;
	}
	
	public static void SetHasDonated() {
		PlayerPrefs.SetInt(HAS_DONATED_KEY, 1);
	}
	
	public static int GetEnemyKillRank(Enemy.EnemyTypes enemyType) {
		return PlayerPrefs.GetInt(ENEMY_KILL_RANK_STARTING_KEY + (int)enemyType, 0);
	}
	
	public static void SetEnemyKillRank(Enemy.EnemyTypes enemyType, int killRank) {
		PlayerPrefs.SetInt(ENEMY_KILL_RANK_STARTING_KEY + (int)enemyType, killRank);
	}
	
	public static int GetTotalEnemyKillsAtCurrentKillRank(Enemy.EnemyTypes enemyType) {
		return PlayerPrefs.GetInt(TOTAL_ENEMY_KILLS_AT_CURRENT_KILL_RANK_STARTING_KEY + (int)enemyType, 0);
	}
	
	public static void SetTotalEnemyKillsAtCurrentKillRank(Enemy.EnemyTypes enemyType, int killTotalAtCurrentKillRank) {
		PlayerPrefs.SetInt(TOTAL_ENEMY_KILLS_AT_CURRENT_KILL_RANK_STARTING_KEY + (int)enemyType, killTotalAtCurrentKillRank);
	}
	
	public static bool GetIsSoundFxEnabled() {
		// Sound effects and music default to enabled (1) on a fresh save, while the other flags
		// default to 0.
		return PlayerPrefs.GetInt(IS_SOUND_FX_ENABLED_KEY, 1) == 1;
	}
	
	public static void SetIsSoundFxEnabled(bool isEnabled) {
		PlayerPrefs.SetInt(IS_SOUND_FX_ENABLED_KEY, isEnabled ? 1 : 0);
	}
	
	public static bool GetIsMusicEnabled() {
		return PlayerPrefs.GetInt(IS_MUSIC_ENABLED_KEY, 1) == 1;
	}
	
	public static void SetIsMusicEnabled(bool isEnabled) {
		PlayerPrefs.SetInt(IS_MUSIC_ENABLED_KEY, isEnabled ? 1 : 0);
	}
	
	public static void SetArtificialDate(int days) {
		PlayerPrefs.SetInt(ARTIFICIAL_DAYS, days);
	}
	
	public static void IncrementArtificialDateForwardOneDay() {
		// GetInt without a default gives 0 for a missing key, so the first increment stores 1.
		PlayerPrefs.SetInt(ARTIFICIAL_DAYS, PlayerPrefs.GetInt(ARTIFICIAL_DAYS) + 1);
	}
	
	public static int GetArtificialDate() {
		return PlayerPrefs.GetInt(ARTIFICIAL_DAYS);
	}
	
	public static int GetNumOfTimesLaunched() {
		return PlayerPrefs.GetInt(NUM_TIMES_LAUNCHED, 0);
	}
	
	public static void IncNumOfTimesLaunched() {
		PlayerPrefs.SetInt(NUM_TIMES_LAUNCHED, GetNumOfTimesLaunched() + 1);
	}
	
	public static int GetNumOfTimesUntilShowRating() {
		return PlayerPrefs.GetInt(NUM_TIMES_UNTIL_SHOW_RATING, 0);
	}
	
	public static void SetNumOfTimesUntilShowRating(int value) {
		PlayerPrefs.SetInt(NUM_TIMES_UNTIL_SHOW_RATING, value);
	}
	
	public static DateTime GetTimeStartDailyRewardsStreak() {
		string timeStartDailyRewardStreak = PlayerPrefs.GetString(TIME_START_DAILY_REWARDS_STREAK, string.Empty);
		// Unlike the purchase time, a missing streak start returns the current time, so a fresh
		// save looks like a streak starting now. Nothing is written to PlayerPrefs here.
		if(timeStartDailyRewardStreak == string.Empty) {
			return DateTime.Now;
		} else {
			return new DateTime(long.Parse(timeStartDailyRewardStreak));
		}
	}
	
	public static void SetTimeStartDailyRewardsStreak(DateTime dateTime) {
		// Stored as ticks in a string, the same way as the purchase times, and read back by
		// GetTimeStartDailyRewardsStreak.
		PlayerPrefs.SetString(TIME_START_DAILY_REWARDS_STREAK, "" + dateTime.Ticks);
	}
	
	public static int GetNumOfDaysInARowDailyRewardsStreak() {
		return PlayerPrefs.GetInt(DAYS_IN_A_ROW_DAILY_REWARDS_STREAK, 0);
	}
	
	public static void ResetNumOfDaysInARowDailyRewardsStreak() {
		// The reset and the increment both go through the setter, so the key is written in only
		// one place.
		SetNumOfDaysInARowDailyRewardsStreak(0);
	}
	
	public static void IncNumOfDaysInARowDailyRewardsStreak() {
		SetNumOfDaysInARowDailyRewardsStreak(GetNumOfDaysInARowDailyRewardsStreak() + 1);
	}
	
	public static void SetNumOfDaysInARowDailyRewardsStreak(int dayInARow) {
		PlayerPrefs.SetInt(DAYS_IN_A_ROW_DAILY_REWARDS_STREAK, dayInARow);
	}
	
	public static void ForceSaveToDisk() {
		// Flushes every pending PlayerPrefs write, including writes made outside this class.
		PlayerPrefs.Save();
	}
	
	public static void ClearSavedData() {
		// DeleteAll removes every PlayerPrefs key, so afterwards each getter returns its default,
		// for example rank 1 and 4 hard currency.
		PlayerPrefs.DeleteAll();
	}
}
