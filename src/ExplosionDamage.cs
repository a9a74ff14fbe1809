/*
 * Applies falloff damage to enemies around this object when Go is called. A coroutine plays the
 * barrel sound, then on the next frame spawns particles and gathers colliders on the Enemy layer
 * within explosionRadius. One frame later it reduces them to unique rigidbodies and damages each
 * enabled Enemy in turn, 0.025 seconds apart, less the farther its bounds are from the centre.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Debug = UnityEngine.Debug;

public class ExplosionDamage : MonoBehaviour {
	
	public float explosionRadius;
	public GameObject explosionParticles;

	private int explosionLayerMask;
	
	private float explosionMultiplier = 1.15f;
	
	private void Awake() {
		// The mask holds only the Enemy layer, so the overlap query below ignores colliders on
		// every other layer.
		explosionLayerMask = LayerMaskHelper.OnlyIncluding(new int[] { LayerMask.NameToLayer("Enemy") });
	}
	
	public void Go() {
		StartCoroutine(StartUp());
	}

	private IEnumerator StartUp() {
		AudioManager.Instance.Play(SoundsGeneral.Instance.barrelExplode);

		yield return null;

		CFX_SpawnSystem.SpawnAndPlay(explosionParticles, transform.position, Quaternion.identity, true);

		Collider[] explosionRadiusColliders = Physics.OverlapSphere(transform.position, explosionRadius, explosionLayerMask);
		
		yield return null;

		List<Rigidbody> rigidbodyInExplosionRadius = new List<Rigidbody>();
		foreach (Collider c in explosionRadiusColliders) {
			Rigidbody r = c.attachedRigidbody;
			
			// Colliders with no attached rigidbody are skipped, and a body with several colliders
			// in range is listed once, so it takes one hit.
			if (r != null && !rigidbodyInExplosionRadius.Contains(r)) {
				rigidbodyInExplosionRadius.Add(r);
			}
		}
		
		float distanceFromExplosionCenter = 0f;
		float damageTaken = 0f;
		
		foreach (Rigidbody body in rigidbodyInExplosionRadius) {
			// The wait comes before each hit, so the Enemy lookup and its enabled check see the
			// state after the delay.
			yield return new WaitForSeconds(0.025f);

			Enemy enemy = body.GetComponent<Enemy>();
			if(enemy != null && enemy.enabled) {
				
				// Damage is radius minus the distance to the nearest point of the body's bounds,
				// times 1.15, clamped to [1, radius] and rounded. With radius 5 and distance 2:
				// (5-2)*1.15 = 3.45, giving 3. At distance 0, 5.75 clamps to 5. At the edge, 0
				// clamps up to 1.
				distanceFromExplosionCenter = Vector3.Distance(body.ClosestPointOnBounds(transform.position), transform.position);
				damageTaken = explosionRadius - distanceFromExplosionCenter;
				
				damageTaken *= explosionMultiplier;
				
				damageTaken = Mathf.Clamp(damageTaken, 1f, explosionRadius);
				
				enemy.Damage(Mathf.RoundToInt(damageTaken));
			}
		}
	}
}
