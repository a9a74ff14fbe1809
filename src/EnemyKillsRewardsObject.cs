/*
 * Serializable per-rank kill counts and rewards for one enemy type.
 */
using UnityEngine;

[System.Serializable]
public class EnemyKillsRewardsObject {
	public Enemy.EnemyTypes enemyType;
	public int[] killsPerRewardRank;
	public RewardObject[] rewardsPerRewardRank;
	
	public EnemyKillsRewardsObject(){
		
	}
}
