/*
 * Holds the level layout tables for the two fixed zones and the settings for the looping zones
 * after them. Its methods convert between an overall level number, an overall difficulty count, a
 * zone number and a zone's own difficulty. The walking methods step through zone 1's
 * per-difficulty level counts, then zone 2's, then a built table of numOfDifficultsInLoopingZones
 * entries, each numOfLvlPerDifficultyInLoopingZones. That table is rebuilt whenever it runs out.
 * Difficulties inside looping zones are numbered from startingDifficultyInLoopingZones. It also
 * stores the daily and per-enemy-type reward data.
 */
using UnityEngine;

public class GeneralData : MonoBehaviour {
	public const int ZONE_COUNT = 2;
	public int[] rankPointsPerRank;
	public int[] lvlsPerDifficultyZone1;
	public int[] lvlsPerDifficultyZone2;

	public int numOfDifficultsInLoopingZones;
	public int startingDifficultyInLoopingZones;
	public int numOfLvlPerDifficultyInLoopingZones;

	public RewardObject[] dailyRewards;
	/// <summary>
	/// Starts with one slot per enemy type. The inspector may replace the array.
	/// </summary>
	public EnemyKillsRewardsObject[] enemyKillsRewards = new EnemyKillsRewardsObject[Enemy.NUM_OF_ENEMY_TYPES];
	public int ComboLevelBonusNutScalar = 5;
	public int ComboLevelBonusNutCap = 1000;

	//Will return null if worldNum is invalid
	public int[] GetLvlsPerDifficultyByWorld (int worldNum)
	{
		if (worldNum == 1)
		{
			return lvlsPerDifficultyZone1;
		}
		else if (worldNum == 2)
		{
			return lvlsPerDifficultyZone2;
		}
		return null;
	}

	/// <summary>
	/// Returns how many difficulties zone 1 or zone 2 has, and the looping difficulty count for any
	/// other value, including 0 or negatives.
	/// </summary>
	public int GetTotalLvlsPerDifficultyByTotalZoneCount (int totalZoneCount)
	{
		if (totalZoneCount == 1)
		{
			return lvlsPerDifficultyZone1.Length;
		}
		else if (totalZoneCount == 2)
		{
			return lvlsPerDifficultyZone2.Length;
		}
		else
		{
			return numOfDifficultsInLoopingZones;
		}
	}
	/// <summary>
	/// Does the same through ZONE_COUNT. A zone of 0 or less reaches the null lookup, so totalZone
	/// must be at least 1.
	/// </summary>
	public int GetNumOfDifficultiesByTotalZone(int totalZone)
	{
		if (totalZone <= ZONE_COUNT)
		{
			return GetLvlsPerDifficultyByWorld(totalZone).Length;
		}
		else 
		{
			return numOfDifficultsInLoopingZones;
		}
	}
	public int GetLvlsPerDifficultyPerTotalZoneCount (int totalZoneCount, int difficulty)
	{
		int numLevels = 0;
		if (totalZoneCount <= GeneralData.ZONE_COUNT)
		{
			int[] lvlPerDifficulty = GetLvlsPerDifficultyByWorld(totalZoneCount);
			// The difficulty is 1-based. Past the end of the zone's table the result stays 0.
			if (difficulty-1 < lvlPerDifficulty.Length)
			{
				numLevels = lvlPerDifficulty[difficulty-1];
			}			
		}
		else
		{
			numLevels = numOfLvlPerDifficultyInLoopingZones;
		}
		return numLevels;
	}

	public int GetTotalDifficultyFromLvl (int lvl)
	{
		int index = 0;
		int worldNum = 1;
		int totalDifficulty = 1;
		int[] lvlsForWorld = GetLvlsPerDifficultyByWorld(worldNum);
		// lvl is a 1-based overall level. Example with zone 1 = {3, 4}: lvl 5 becomes 2 in
		// difficulty 2, and 2 <= 4 stops, returning 2. lvl 8 becomes 5, then 1, and rolls into
		// zone 2 as difficulty 3.
		while (lvl > lvlsForWorld[index])
		{
			lvl -= lvlsForWorld[index];
			totalDifficulty++;
			index++;
			if (index >= lvlsForWorld.Length) {
				worldNum++;
				if (worldNum <= ZONE_COUNT) {
					lvlsForWorld = GetLvlsPerDifficultyByWorld(worldNum);
					index = 0;
				}
				else
				{
					index = 0;
					// Once past the fixed zones, each exhaustion rebuilds the same uniform table,
					// so the walk goes on through looping zones.
					lvlsForWorld = new int[numOfDifficultsInLoopingZones];
					for (int i = 0; i < lvlsForWorld.Length; i++) {
						lvlsForWorld[i] = numOfLvlPerDifficultyInLoopingZones;
					}
				}
			}
		}
		return totalDifficulty;
	}

	public float GetProgressToNextDifficulty (int lvl)
	{
		int index = 0;
		int worldNum = 1;
		int difficulty = 1;
		int[] lvlsForWorld = GetLvlsPerDifficultyByWorld(worldNum);
		// This is the same walk as above. The difficulty counter restarts per zone, but only the
		// remaining lvl and the current entry matter for the result.
		while (lvl > lvlsForWorld[index])
		{
			lvl -= lvlsForWorld[index];
			difficulty++;
			index++;
			if (index >= lvlsForWorld.Length) {
				worldNum++;
				if (worldNum <= ZONE_COUNT) {
					lvlsForWorld = GetLvlsPerDifficultyByWorld(worldNum);
					index = 0;
					difficulty = 1;
				}
				else
				{
					index = 0;
					difficulty = startingDifficultyInLoopingZones;
					lvlsForWorld = new int[numOfDifficultsInLoopingZones];
					for (int i = 0; i < lvlsForWorld.Length; i++) {
						lvlsForWorld[i] = numOfLvlPerDifficultyInLoopingZones;
					}
				}
			}
		}
		// The result is the fraction of the current difficulty already completed. With zone 1 =
		// {3, 4}, lvl 5 leaves 2 in a 4-level difficulty: (2-1)/4 = 0.25. The first level of a
		// difficulty gives 0.
		return Mathf.Clamp((float)(lvl-1) / lvlsForWorld[index],0f,1f);
	}

	public int ConvertTotalDifficultyToZoneSpecificDifficulty (int totalDifficulty)
	{
		int worldNum = 1;
		int difficultiesInZone = GetLvlsPerDifficultyByWorld(worldNum).Length;
		// Example with zone lengths 2 and 3, 4 looping difficulties and a looping start of 5:
		// total 7 leaves 2 in zone 3, and the offset below gives 2+5-1 = 6. Total 4 gives 2 in
		// zone 2.
		while (totalDifficulty > difficultiesInZone)
		{
			totalDifficulty -= difficultiesInZone;
			worldNum++;
			if (worldNum <= ZONE_COUNT)
			{
				difficultiesInZone = GetLvlsPerDifficultyByWorld(worldNum).Length;
			} else {
				difficultiesInZone = numOfDifficultsInLoopingZones;
			}
		}
		// Looping zones number their difficulties from startingDifficultyInLoopingZones rather
		// than from 1.
		if (worldNum > ZONE_COUNT) {
			totalDifficulty += startingDifficultyInLoopingZones-1;
		}
		return totalDifficulty;
	}
	public int GetTotalZoneNumFromTotalDifficulty (int totalDifficulty)
	{
		int worldNum = 1;
		int difficultiesInZone = GetLvlsPerDifficultyByWorld(worldNum).Length;
		// This is the same walk but returns the zone reached. With the numbers above, total 7
		// gives zone 3.
		while (totalDifficulty > difficultiesInZone)
		{
			totalDifficulty -= difficultiesInZone;
			worldNum++;
			if (worldNum <= ZONE_COUNT)
			{
				difficultiesInZone = GetLvlsPerDifficultyByWorld(worldNum).Length;
			} else {
				difficultiesInZone = numOfDifficultsInLoopingZones;
			}
		}
		return worldNum;
	}

	public int HighestDifficultyByZone(int totalZone)
	{
		if (totalZone <= ZONE_COUNT)
		{
			return GetLvlsPerDifficultyByWorld(totalZone).Length;
		} else {
			// With a looping start of 5 and 4 looping difficulties, this returns 8.
			// LowestDifficultyByZone returns 5 for the same setup.
			return (startingDifficultyInLoopingZones + numOfDifficultsInLoopingZones -1);
		}
	}

	public int LowestDifficultyByZone(int totalZone)
	{
		if (totalZone <= ZONE_COUNT)
		{
			return 1;
		} else {
			return startingDifficultyInLoopingZones;
		}
	}

	public EnemyKillsRewardsObject GetEnemyKillsRewardsObjectByEnemyType(Enemy.EnemyTypes enemyType) {
		EnemyKillsRewardsObject retVal = null;

		// Returns the first entry whose enemyType matches, or null if none does.
		foreach (EnemyKillsRewardsObject enemyKillsReward in enemyKillsRewards)
		{
			if (enemyKillsReward.enemyType == enemyType)
			{
				retVal = enemyKillsReward;
				break;
			}
		}

		return retVal;
	}
}
