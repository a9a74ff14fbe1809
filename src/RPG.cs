/*
 * Launches rocket projectiles: one per lane from the enemy manager in mark II mode, otherwise one
 * toward the aim point. Each rocket spawns at firePos, takes this weapon's speed, blast radius and
 * range, then starts through Go.
 */
using UnityEngine;

public class RPG : Weapon {

	public GameObject rocket;
	public float explosionRadius = 8.0f;
	public float speed = 25.0f;


	public override void FireRound() {

		base.FireRound();

		if(markII) {

            Enemy [] enemies = EnemyManager.instance.GetNextEnemies();
            for (int i = 0; i < enemies.Length; i++) {
                Vector3 aimTarget;
                // If there is an enemy spawned in that lane
                if(enemies[i] != null) {
                    // Aim for that Enemies Collider Bounds
                    aimTarget = enemies[i].enemyBody.ClosestPointOnBounds(firePos);

                } else {
                    // Whiff

                    aimTarget = new Vector3(transform.position.x, transform.position.y, 0) + 
                        -Vector3.left * maxRange + new Vector3(0,0,-distBetweenLanes + i * distBetweenLanes);

                }

                SpawnRocket( Quaternion.LookRotation(aimTarget - firePos));
            }

		}
		else  {
            SpawnRocket( Quaternion.LookRotation(aimPoint - firePos));
		}
	}

    private void SpawnRocket(Quaternion rot) {
        // Create new
        GameObject newRocket = CFX_SpawnSystem.SpawnAndPlay(rocket, firePos, rot, true);
        Projectile projectile = newRocket.GetComponent<Projectile>();
        projectile.weapon = this;
        projectile.speed = speed;
        projectile.explosionRadius = explosionRadius;
        projectile.maxRange = maxRange;
        projectile.gameObject.SetActive(true);
        projectile.Go();
    }
}
