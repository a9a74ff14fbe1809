/*
 * Runs a continuous-fire weapon whose rounds damage through HitAllInRange, while its particle
 * streams only show the flame. ManualUpdate acts on the trigger and ammo. Starting the stream
 * plays a random one-shot fire clip; holding the trigger while audio is idle switches to a random
 * looping clip; releasing stops both. In mark II mode each lane from the enemy manager uses its
 * own particle system, aimed at that lane's enemy or along the lane's miss line, so particles
 * needs an entry for every lane.
 */
using UnityEngine;

public class Flamethrower : Weapon {

	public ParticleSystem[] particles;
	private float rangeOffset = 0.7f;
	public AudioClip[] loops;

	void Awake() {
		// Disable the muzzle flash
		muzzleFlash = null;
		CalibrateParticles();
		semiAuto = false;
	}

	private void CalibrateParticles() {
		// Set the particle lifespan based on the max range, the base particle system's speed, and the offset
		for (int i = 0; i < particles.Length; i++) {
			// Every system's lifetime uses particles[0]'s start speed, so the stream reaches 70%
			// of maxRange; for example, maxRange 10 at speed 7 gives a lifetime of 1 second.
			particles[i].startLifetime = (maxRange * rangeOffset) / particles[0].startSpeed;
		}
	}

	public override void PutAway() {
		base.PutAway();
		if(particles[0].isPlaying) {
			particles[0].Stop();
		}
		if(audioSource.isPlaying) {
			audioSource.Stop();
		}
	}
	
	public override void TakeOut() {
		base.TakeOut();
		particles[0].Clear();
	}


	public override void FireRound() {
		// Use Ammo
		UseAmmo(1);

		if(markII) {
			AimParticles();
		}
		// Hit the enemy
		HitAllInRange(false);
	}

	public void AimParticles() {
		Enemy [] enemies = EnemyManager.instance.GetNextEnemies();
		for (int i = 0; i < enemies.Length; i++) {
			Vector3 laneEndPoint = new Vector3(firePos.x, firePos.y, 0) + 
                    transform.forward * maxRange + new Vector3(0,0,-distBetweenLanes + i * distBetweenLanes);
			// Each lane's lifetime scales with the distance from firePos to that lane's end point,
			// so the outer lanes live longer than the middle one.
			particles[i].startLifetime = Vector3.Distance(laneEndPoint, firePos) * rangeOffset / particles[i].startSpeed;

            if(enemies[i] != null && enemies[i].enabled) {
          
                Vector3 enemyTargetPos = enemies[i].enemyBody.ClosestPointOnBounds(firePos);
                // Only the x gap is checked against maxRange, so an enemy farther away than that
                // along x is treated as a miss.
                if(enemyTargetPos.x - firePos.x <= maxRange) {
                    particles[i].transform.rotation = 
                        Quaternion.LookRotation(enemyTargetPos - firePos);
                } else {
                    ParticlesWhiff(i);
                }
                
            } 
            else {
                // Whiff
                ParticlesWhiff(i);
            }
		}
	}

	public void ParticlesWhiff(int lane) {
        Vector3 whiffPoint = new Vector3(transform.position.x, transform.position.y, 0) + 
            transform.forward * maxRange;

        particles[lane].transform.rotation = 
            Quaternion.LookRotation(whiffPoint + new Vector3(0,0, -distBetweenLanes + distBetweenLanes * lane) - transform.position);
	}

	public override void ManualUpdate() {
		base.ManualUpdate();

		// If we don't have any ammo - stop playing and bail
		if(RemainingAmmoCount == 0) {
			if(particles[0].isPlaying) {
				particles[0].Stop();
				particles[0].Clear();
			}
			if(audioSource.isPlaying) {
				audioSource.Stop();
			}
			return;
		}

		// Only particles[0] is checked, started and stopped here.
		if (isTriggerDown && !particles[0].isPlaying) {
			audioSource.loop = false;

			int snd_rnd = Random.Range(0, fireSounds.Length);
			if (AudioManager.Instance.IsAudioPlayable) {
				audioSource.PlayOneShot(fireSounds[snd_rnd]);
			}

			particles[0].Play();
		}
		else if (!isTriggerDown && particles[0].isPlaying) {
			particles[0].Stop();
			audioSource.Stop();
		} else if (isTriggerDown && !audioSource.isPlaying) {

			// Play loop
			audioSource.loop = true;
			// Reached only while the trigger is held and the stream is already playing, so once
			// the one-shot clip ends a random loop takes over.
			int randLoop = Random.Range(0, loops.Length);
			audioSource.clip = loops[randLoop];
			if (AudioManager.Instance.IsAudioPlayable) {
				audioSource.Play();
			}
		}
	}
}
