/*
 * Moves a spawned rocket forward at a fixed speed until it enters a trigger or has run for its
 * range, then detonates once in an area blast. Go must come after weapon, speed, explosionRadius
 * and maxRange are set, because it computes the expiry time and subscribes to the impact trigger.
 * The enabled flag also guards against a second detonation: Detonate disables the component, and
 * WaitAndHitObjects re-enables it after deactivating the object.
 */
using UnityEngine;
using System.Collections;

public class Projectile : MonoBehaviour {

	public TriggerEventController impactTriggerHandler;
	public GameObject explosionEffect;
	[HideInInspector] public Weapon weapon;
	[HideInInspector] public float maxRange;

	private Vector3 moveVector;
	[HideInInspector] public float speed = 1.0f;
	[HideInInspector] public float explosionRadius = 1.0f;
	private float destroyTime;
	private LayerMask hitLayerMask;

	void Awake() {
		hitLayerMask = LayerMaskHelper.EverythingBut(new int[] {LayerMask.NameToLayer("Pickup"), 
																			LayerMask.NameToLayer("Ignore Raycast"),
																			LayerMask.NameToLayer("Player"),
																			LayerMask.NameToLayer("PlayerProjectile")
																			});

	}

	public void Go() {
		// Calculate time to destroy
		destroyTime = Time.time + (maxRange / speed);
		// Subscribe to the Trigger Event Handler
		impactTriggerHandler.myTriggerEntered += ImpactTrigger;
		// Enable gameobject movement updating
		enabled = true;
	}
	
	// Update is called once per frame
	void Update () {
		transform.Translate(Vector3.forward * Time.deltaTime * speed);

		if(Time.time > destroyTime) {
			Detonate();
		}
	}

	void ImpactTrigger(Collider other) {
		Detonate();
	}

	void Detonate() {
		// Ensure we only deploy once.
		if(enabled == true) {
			// Unsubscribing first keeps later trigger events on this object from reaching
			// Detonate.
			impactTriggerHandler.myTriggerEntered -= ImpactTrigger;
			var hits = Physics.OverlapSphere(transform.position, explosionRadius, hitLayerMask);

			GameObject explode = CFX_SpawnSystem.SpawnAndPlay(explosionEffect, transform.position, transform.rotation, true);
			if(explode.particleSystem) {
				GeneralUtils.SetEffectRadius(explode.particleSystem, explosionRadius);
			}
			
			if(hits.Length > 0) {
				// Hits are applied through the owning weapon a frame later, so the object stays
				// active until they finish; with no hits it deactivates at once.
				StartCoroutine(WaitAndHitObjects(hits));
			}
			else {
				gameObject.SetActive(false);
			}
			
        	AudioManager.Instance.PlayRandom(SoundsGeneral.Instance.explosion);
			
			enabled = false;
		}
		
	}

	IEnumerator WaitAndHitObjects(Collider[] hits) {
		yield return null;
		bool wasEnemyHit = false;
		for(int i = 0;i < hits.Length; i++) {
			// The null check skips colliders destroyed during the waited frames.
			if(hits[i] != null) {
				wasEnemyHit = weapon.HitObject(hits[i]);

				// Delay hit until object was an enemy
				if(wasEnemyHit) {
					yield return null;
				}
			}
		}
		
		gameObject.SetActive(false);
		enabled = true;
	}

	void OnDrawGizmos() {
	    //Highlights the selected in the editor
	    Gizmos.DrawWireSphere(transform.position,explosionRadius);
	}
}
