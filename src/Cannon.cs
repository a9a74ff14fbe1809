/*
 * Fires an instant-hit shot that raycasts along an aim direction and sets off an area blast where
 * the ray lands, or at full range when it hits nothing. In mark II mode this repeats for each lane
 * the enemy manager returns. Each ray aims at the nearest point of that lane's enemy body, or
 * along the lane's trail end when the lane is empty. The mask built in Start is shared by the
 * raycast and the blast sphere, so both skip the same layers.
 */
using UnityEngine;

public class Cannon : Weapon  {

	public GameObject explosionEffect;
	public float explosionRadius = 2.0f;

	public override void FireRound() {
		base.FireRound();
		SingleShotExplosion();
	}

	private void Start() {
		hitLayerMask = LayerMaskHelper.EverythingBut(new int[] {LayerMask.NameToLayer("Pickup"), 
																LayerMask.NameToLayer("Ignore Raycast"),
																LayerMask.NameToLayer("Player")
																});
	}

	public void SingleShotExplosion() {

		if(markII) {
			Enemy [] enemies = EnemyManager.instance.GetNextEnemies();

			for (int i = 0; i < enemies.Length; i++) {
				if(enemies[i] != null && enemies[i].enabled) {

					Vector3 enemyTargetDir = enemies[i].enemyBody.ClosestPointOnBounds(firePos) - firePos;
					InternalFireSingleExplosion(enemyTargetDir, i, true);
				} else {
					// Empty or disabled lanes still fire, so every lane produces a blast.
					Vector3 whiffDir = GetBulletTrailEndByLane(i) - firePos;
					InternalFireSingleExplosion(whiffDir, i, true);
				}

			}

		} else {
			InternalFireSingleExplosion(aimPoint - firePos, 0, false);
		}
	}

	private void InternalFireSingleExplosion(Vector3 targetDir, int bulletNum, bool isMultiLane) {
		if (Physics.Raycast(firePos, targetDir, out raycastHit, maxRange, hitLayerMask)) {
			HitExplosion(raycastHit.point);
			BulletTrailEffect(raycastHit.point, bulletNum);
		}
		else if(isMultiLane) {
			
			// On a multi-lane miss the blast sits at maxRange ahead with z flattened to 0 and then
			// offset by (bulletNum - 1) * distBetweenLanes. With spacing d, lanes 0, 1 and 2 land
			// at z = -d, 0 and +d.
			HitExplosion(new Vector3(transform.position.x, transform.position.y, 0) + 
			             transform.forward * maxRange + new Vector3(0,0,-distBetweenLanes + bulletNum * distBetweenLanes));
			BulletTrailEffect(GetBulletTrailEndByLane(bulletNum), bulletNum);
		}
		else {
			HitExplosion(transform.position + transform.forward * maxRange);
			BulletTrailEffect(GetBulletTrailEndForward(), 0);
		}

	}
	
	public void HitExplosion(Vector3 hitPos) {
		// Damage comes from this sphere rather than the ray: every collider within explosionRadius
		// that passes the mask goes to HitObject.
		Collider[] hits = Physics.OverlapSphere(hitPos, explosionRadius, hitLayerMask);
		GameObject explode = CFX_SpawnSystem.SpawnAndPlay(explosionEffect, hitPos, transform.rotation, true);
		GeneralUtils.SetEffectRadius(explode.particleSystem, explosionRadius);

		for(int i = 0;i < hits.Length; i++) {
			HitObject(hits[i]);
		}

		AudioManager.Instance.PlayRandom(SoundsGeneral.Instance.explosion);
	}
}
