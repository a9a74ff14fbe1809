/*
 * Keeps the pooled enemies and drives their updates, and each frame records, for each of three
 * lanes, the nearest engageable enemy ahead of the player. CheckEnemies refreshes the shared
 * frustum planes, then calls each enabled enemy's UpdatePlayerPosition and ManualUpdate before
 * ranking it, so the ranking uses this frame's state. The getters return the results of the last
 * ManualUpdate. AddEnemy gives each enemy a lane from its z position and its own parking spot.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyManager : MonoBehaviour {
	
	public Transform[] lanePositions;
	public PlayerController playerController;

	public float distanceAheadToActivate;
	public float distanceBehindToDeactivate;

	Enemy[] nextEnemies;
	float[] closestDistPerLane;

	private Enemy enemy;
	private Transform enemyTransform;

	public static EnemyManager instance;

	private bool isMobileSlow;

	private List<Enemy> enemyList = new List<Enemy>();

	// Use this for initialization
	void Awake () {
		instance = this;
		// Indexed by the lane number from ClosestLaneNumber, so lane indices must stay within 0 to
		// 2.
		nextEnemies = new Enemy[3];
		closestDistPerLane = new float[3];

		isMobileSlow = Platforms.IsMobileSlow;
	}

	public void ManualUpdate () {
		CheckEnemies();
	}

	public void ManualFixedUpdate () {
		for(int i = 0; i < enemyList.Count; i++) {
			enemy = enemyList[i];
			if(enemy.enabled) {
				enemy.ManualFixedUpdate();
			}
		}
	}

	public void AddEnemy(Enemy enemy) {
		// Parking spots are stacked 6 units apart by list order, e.g. the third enemy added parks
		// at (-1000, 12, 0).
		enemy.Setup(ClosestLaneNumber(enemy.transform.position), new Vector3(-1000f, enemyList.Count * 6, 0f), isMobileSlow);
		enemyList.Add(enemy);
	}

	public void AddEnemyGameObjectList(List<GameObject> enemyGoList) {
		foreach(var enemyGo in enemyGoList) {
			AddEnemy(enemyGo.GetComponent<Enemy>());
		}
	}

	public void AddEnemyGameObjectList(GameObject[] enemyGoList) {
		foreach(var enemyGo in enemyGoList) {
			AddEnemy(enemyGo.GetComponent<Enemy>());
		}
	}

	public void SetEnemyLaneNumber(Enemy enemy) {
		enemy.LaneNum = ClosestLaneNumber(enemy.transform.position);
	}

	void CheckEnemies () {
		Vector3 playerPosition = playerController.transform.position;
		int playerClosestLane = ClosestLaneNumber(playerController.transform.position);


		for (int i = 0; i < nextEnemies.Length; i++) {
			nextEnemies[i] = null;
			// Cleared every frame, so a lane with no candidate returns null.
			closestDistPerLane[i] = float.PositiveInfinity;			
		}

		float effectiveRange = 0f;
		float playerX = playerPosition.x;

		Enemy.camFrustumPlanes = GeometryUtility.CalculateFrustumPlanes(playerController.followCam);

		for (int i = 0; i < enemyList.Count; i++) {
			enemy = enemyList[i];
			if(enemy.enabled) {
				enemy.UpdatePlayerPosition(playerPosition, playerClosestLane);
				enemy.ManualUpdate();
				if(enemy.IsEngageable) {
					enemyTransform = enemy.transform;
					effectiveRange = 0f;
					// Enemies in other lanes must be more than 5 units ahead to count: with the
					// player at x 10, an off-lane enemy at x 14 is skipped, but one at x 14 in the
					// player's lane qualifies.
					if(enemy.LaneNum != playerClosestLane) {
						effectiveRange = 5f;
					}
					if (enemyTransform.position.x > playerX + effectiveRange) {
						if(enemyTransform.position.x - playerX < closestDistPerLane[enemy.LaneNum]) {
							nextEnemies[enemy.LaneNum] = enemy;
							closestDistPerLane[enemy.LaneNum] = enemyTransform.position.x - playerX;				
						}
					}
				}
			}
		}
	}

	public int ClosestLaneNumber(Vector3 pos) {
		float closestDist = float.PositiveInfinity;
		// Lane 1 is returned only when lanePositions is empty; the strict comparison makes ties
		// keep the lower index.
		int closestLane = 1;

		for (int i = 0; i < lanePositions.Length; i++) {

			if (Mathf.Abs(lanePositions[i].position.z - pos.z) < closestDist) {
				closestLane = i;
				closestDist = Mathf.Abs(lanePositions[i].position.z - pos.z);
			}
		}

		return closestLane;
	}

	public Enemy GetNextEnemy () {
		int lane = ClosestLaneNumber(playerController.transform.position);
		return nextEnemies[lane];
	}

	public Enemy[] GetNextEnemies () {
		return nextEnemies;
	}

	public Enemy GetEnemyInLane (int lane) {
		return nextEnemies[lane];
	}

	public void KillAllEnemies () {
		for(int i = 0; i < enemyList.Count; i++) {
			// Only visible enemies are killed, and each is killed with its full reward.
			if(enemyList[i].IsVisible) {
				enemyList[i].KillWithReward();
			}
		}
	}

}
