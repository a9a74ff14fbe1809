/*
 * Runs a continuous beam that damages through HitAllInRange, slows the enemies it hits and leaves
 * a limited number of ice decals. ManualUpdate uses the same trigger, ammo and audio branches as
 * the flamethrower. StopParticles marks that the next start must restart the system.
 * ApplyHitEffect counts each decal it spawns, and IceEffect calls EffectDestroyed after its delay,
 * so no more than maxIceEffects decals are live at once.
 */
using UnityEngine;

public class FreezeRay : Weapon {
	public ParticleSystem particles;
	public AudioClip[] loops;

	public int maxIceEffects = 10;
	private int iceEffectCount=0;
	/// <summary>
	/// Set by every stop through StopParticles and cleared on the next start.
	/// </summary>
	private bool needSimulation;

	void Awake() {
		// Semi-Auto (No)
		semiAuto = false;
	}

	public void StopParticles() {
		needSimulation = true;
		particles.Stop();
	}

	public override void PutAway() {
        base.PutAway();

		if(particles.isPlaying) {
			StopParticles();
		}
		if(audioSource.isPlaying) {
			audioSource.Stop();
		}
	}

	public override void TakeOut() {
		base.TakeOut();
		particles.Clear();
	}

	public override void FireRound() {
		// Use Ammo
		UseAmmo(1);

		// Hit the enemy
		HitAllInRange(false);
	}
	
	public override void ManualUpdate() {
        base.ManualUpdate();

		// If we don't have any ammo - stop playing and bail
		if(RemainingAmmoCount == 0) {
			if(particles.isPlaying) {
				StopParticles();
				particles.Clear();
			}
			if(audioSource.isPlaying) {
				audioSource.Stop();
			}
			return;
		}

		if (isTriggerDown && !particles.isPlaying) {
			audioSource.loop = false;

			int snd_rnd = Random.Range(0, fireSounds.Length);
			if (AudioManager.Instance.IsAudioPlayable) {
				audioSource.PlayOneShot(fireSounds[snd_rnd]);
			}

			particles.Play();

			// Simulate particle system for InitializeSource.
			if(needSimulation) {
				needSimulation = false;
				// A zero-time simulate with restart resets the system without advancing it.
				particles.Simulate(0, false, true);
			}
		}
		else if (!isTriggerDown && particles.isPlaying) {
			StopParticles();
			audioSource.Stop();
		} else if (isTriggerDown && !audioSource.isPlaying) {
			// Play loop
			audioSource.loop = true;
			int randLoop = Random.Range(0, loops.Length);
			audioSource.clip = loops[randLoop];
			if (AudioManager.Instance.IsAudioPlayable) {
				audioSource.Play();
			}
		}
	}

	public override void ApplyHitEffect(RaycastHit hit) {
		// Counts decals whose IceEffect has not yet reported back; with the default of 10 live
		// decals, further hits spawn none.
		if(iceEffectCount < maxIceEffects) {
			iceEffectCount++;
			Vector3 scale;
			Vector3 rotation;
			Vector3 position = hit.point;
			GameObject iceDecal = CFX_SpawnSystem.SpawnAndPlay(bulletImpactPrefab, position, Quaternion.identity, true);

			// Each decal gets a random x/z scale between 0.1 and 0.7 and a random x rotation.
			float randomScale = Random.Range(0.1f, 0.7f);
			scale = new Vector3(randomScale, 1, randomScale);
			rotation = new Vector3(Random.Range(0f, 359f), 0, 0);
			iceDecal.transform.eulerAngles = rotation;
			iceDecal.transform.localScale = scale;
			iceDecal.GetComponent<IceEffect>().rayScript = this;
			iceDecal.GetComponent<IceEffect>().Go();
		}
	}

	public void EffectDestroyed() {
		iceEffectCount--;
	}

	public override bool HitObject(RaycastHit hit) {
		if(hit.transform.tag == "Enemy" && hit.rigidbody != null) {
			// DontRequireReceiver lets the message pass silently when nothing handles Slow; the
			// base hit still applies afterwards.
			hit.rigidbody.SendMessage("Slow", SendMessageOptions.DontRequireReceiver);
		}
		return base.HitObject(hit);
	}
	
	public override void BulletTrailEffect(Vector3 point, int trailEffectIndex, bool hitAnEnemy) {
		if(useTrailEffect) {
			Vector3 norm = Vector3.Normalize(point - muzzleFlash.transform.position);
			// The trail always spans the full maxRange toward the point, whatever the actual hit
			// distance.
			Vector3 trailEnd = (norm  * maxRange) + muzzleFlash.transform.position;
			if(hitAnEnemy == false) {
				// On a miss the end height is pinned one unit above the player controller's y.
				trailEnd.y = EnemyManager.instance.playerController.transform.position.y + 1.0f;
			}

			trailEffects[trailEffectIndex].Activate(muzzleFlash.transform.position, trailEnd, 1.5f);
			
		}
	}
}
