/*
 * Drives a hitscan gun, separate from Weapon, that fires along firePos.forward every shootDelay
 * seconds while its trigger is held. TriggerState sets the trigger, and ManualUpdate must be
 * called each frame to act on it. Init resets timing and borrows a manual audio source from
 * AudioManager, which Clear or OnDestroy return. When a Player-tagged collider is hit, the code
 * walks up its parents to the PlayerController and reports ProjectileImpact. Every hit spawns an
 * impact effect and a short trail; a miss draws a jittered full-range trail.
 */
using UnityEngine;


public class SuppressorWeapon : MonoBehaviour  {

	public Transform firePos;

	public GameObject bulletImpactPrefab;
	public Transform muzzlePos;
	public Renderer muzzleFlash;
	public float maxRange = 25.0f;
	public float shootDelay = 0.13f;
	public float muzzleFlashDuration = 0.05f;
	
	private RaycastHit raycastHit;
	public AudioClip[] fireSounds;

	public GameObject shootParticles;
	private float shootParticlesStartSpeed;
	
	// Bullet Trail Logic
	public BulletTrail[] trailEffects;
	/// <summary>
	/// Only pickups and ignore-raycast layers are excluded, so shots can strike the player.
	/// </summary>
	protected int hitLayerMask;

	private float shootTime=0;
	private bool isTriggerDown = false;

	//Audio
	protected AudioSource audioSource;

	// Use this for initialization
	void Start () {
		isTriggerDown = false;
		if(muzzleFlash) {
			muzzleFlash.enabled = false;
		}

		hitLayerMask = LayerMaskHelper.EverythingBut(new int[] {LayerMask.NameToLayer("Pickup"), LayerMask.NameToLayer("Ignore Raycast")});

		if(shootParticles != null) {
			shootParticlesStartSpeed = shootParticles.GetComponent<ParticleSystem>().startSpeed;
		}
	}

	public void Init() {
		isTriggerDown = false;
		if(muzzleFlash) {
			muzzleFlash.enabled = false;
		}
		shootTime = 0;

		// FireAudio uses audioSource directly, so Init must run before the first shot; a source
		// already held is kept.
		if(audioSource == null) {
			audioSource = AudioManager.Instance.FetchAvailableAudioSourceManual();
		}
	}

	public void Clear() {
		ReleaseAudio();
	}
	
	private void ReleaseAudio() {
		if(audioSource != null) {
			AudioManager.Instance.ReleaseAudioSourceManual(audioSource);
			audioSource = null;
		}
	}

	public void TriggerState(bool isPressed) {
		isTriggerDown = isPressed;
	}

	public void ManualUpdate() {
		if(isTriggerDown) {
			// After Init sets shootTime to 0, with shootDelay 0.13 the first shot fires once
			// Time.time passes 0.13, and later shots come every 0.13 seconds.
			if(Time.time > shootTime + shootDelay) {
				FireRound();
				shootTime = Time.time;
			} else if(muzzleFlash) {
				// Between shots the flash toggles every frame, which makes it flicker.
				CheckMuzzleFlash();
			}
		} else {
			muzzleFlash.enabled = false;
		}
	}

	private void FireRound() {
		FireAudio();

		// Spawn Shoot Particles
		if(shootParticles != null) {
			GameObject particles = CFX_SpawnSystem.SpawnAndPlay(shootParticles, muzzlePos.position, muzzlePos.rotation, true);
			// Lifetime is range divided by start speed, so particles travel about maxRange; 25 at
			// speed 50 gives 0.5 seconds.
			particles.GetComponent<ParticleSystem>().startLifetime = maxRange / shootParticlesStartSpeed;
		}

		if (Physics.Raycast(firePos.position, firePos.forward, out raycastHit, maxRange, hitLayerMask)) {
			if(trailEffects[0] != null) {
				BulletTrail(raycastHit.point, 0);
			}
			if(raycastHit.transform.tag == "Player") {
				// First find the parent that contains the Player Controller
				Transform playerParent = raycastHit.transform;
				PlayerController controller = null;
				// Climbs from the hit transform through its parents until a PlayerController is
				// found or the root is passed.
				while(playerParent != null && controller == null) {
					controller = playerParent.GetComponent<PlayerController>();
					playerParent = playerParent.parent;
				}
				
				if(controller != null) {
					controller.ProjectileImpact();
				}
				else {
					Debug.LogWarning("PlayerController Not Found On Bullet Impact");
				}

			}
			
			ApplyHitEffect(raycastHit);
		} else {
			BulletTrailWhiff();
		}
	}


	public virtual void ApplyHitEffect(RaycastHit hit) {
		Vector3 position = hit.point;
		CFX_SpawnSystem.SpawnAndPlay(bulletImpactPrefab, position, Quaternion.identity, true);
	}

	public void CheckMuzzleFlash() {
		muzzleFlash.enabled = !muzzleFlash.enabled;
	}


	public virtual void FireAudio() {
		
		// Random.Range with ints excludes the upper bound, so this picks any of the clips.
		int snd_rnd = Random.Range(0, fireSounds.Length);
		audioSource.clip = fireSounds[snd_rnd];
		if (AudioManager.Instance.IsAudioPlayable) {
			audioSource.Play();
		}
	}

	public void BulletTrail(Vector3 point, int trailIndex)
	{
		trailEffects[trailIndex].Activate(muzzleFlash.transform.position, point, 0.1f);
	}

	public void BulletTrailWhiff()
	{
		Vector3 muzPos = muzzleFlash.transform.position;
		// The start height jitters by up to 0.2 and the end height by up to 0.1, so repeated
		// misses don't overlap.
		muzPos.y += Random.Range(-0.2f, 0.2f);
		Vector3 trailEnd = muzPos + transform.forward * maxRange;
		trailEnd.y += Random.Range(-0.1f, 0.1f);		
		trailEffects[0].Activate(muzPos, trailEnd, 1f);
	}


	void OnDestroy() {

		// Release Audio
		ReleaseAudio();

	}
}
