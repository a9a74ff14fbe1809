using UnityEngine;
using System;

public class Weapon : MonoBehaviour { 
	protected const float distBetweenLanes = 5.0f;
	/// <summary>
	/// Static, so every Weapon shares one cooldown clock. InitNew and TakeOut reset it to infinity
	/// so the first shot after switching is not held back by the previous weapon's cooldown.
	/// </summary>
	protected static float timeSinceLastShot = float.PositiveInfinity;
	
	public bool rightHanded = true;
	public Vector3 handLocalPos;
	public Vector3 storeOffset;
	public Vector3 storeRot;
	
	public float maxRange = 14;
	public float damage = 1;
	public bool isTwoHanded;
	public bool semiAuto;
	public bool markII;
	public float shootDelay = 0.13f;
	public GameObject bulletImpactPrefab;
	public GameObject bulletImpactPrefabLow;
	GameObject currBulletImpactPrefab;
	
	public Transform muzzlePos;
	public Renderer muzzleFlash;
	public float muzzleFlashDuration = 0.05f;
	protected AudioSource audioSource;
	public AudioClip[] fireSounds;
	
	[HideInInspector]
	protected bool alreadyFired = false;
	
	[HideInInspector]
	protected float shootTime;
	
	[HideInInspector]
	public Vector3 firePos;
	
	[HideInInspector]
	public Vector3 aimPoint;
	
	InventoryItemTypes invItemType = InventoryItemTypes.Unset;
	public InventoryItemTypes InvItemType {
		get { return invItemType; }
		set { invItemType = value; }
	}
	
	int remainingAmmoCount;
	public int maxAmmoCapacity = -1;
	
	public bool IsTwoHanded {
		get { return isTwoHanded; }
	}
	public int RemainingAmmoCount {
		get { return remainingAmmoCount; }
	}
	protected int hitLayerMask;
	public float applyForceToEnemyOnHit = 0;
	
	public Texture2D weaponGraphic;
	
	public bool useTrailEffect = true;
	public GameObject shootParticles;
	public BulletTrail[] trailEffects;
	protected RaycastHit raycastHit;	/// allocated at startup to save memory.
	protected bool isTriggerDown = false;
	
	float shootParticlesStartSpeed;
	
	// This is a static to save memory -- this is only used to check if ONE weapon was used, and we do not 
	// want to keep some (super tiny) dictionary inside the Weapon.cs file.
	public static bool doesAmmoRequiredUpdating = false;
	
	void Awake()
	{
		// With the default capacity of -1 the count stays -1. It never equals 0 in ManualUpdate
		// and UseAmmo never decrements it, so the weapon fires without limit.
		remainingAmmoCount = maxAmmoCapacity;
	}
	
	void Start() 
	{
		isTriggerDown = false;
		doesAmmoRequiredUpdating = false;
		
		if(muzzleFlash)	// hide muzzle flash: we shouldn't see it unless we're shooting or something.
			muzzleFlash.enabled = false;
		
		// Pickups and Ignore Raycast objects never stop or absorb a shot.
		hitLayerMask = LayerMaskHelper.EverythingBut(new int[] {LayerMask.NameToLayer("Pickup"),LayerMask.NameToLayer("Ignore Raycast")});
	
		if( shootParticles != null ) {
			shootParticlesStartSpeed = shootParticles.GetComponent<ParticleSystem>().startSpeed;
		}
	}
	
	/// <summary>
	/// Must run before the first hit, or ApplyHitEffect has no impact prefab to spawn. LoadWeapon
	/// calls it right after instantiating.
	/// </summary>
	public void Setup(bool isMobileSlower)
	{
		if( isMobileSlower ) {
			currBulletImpactPrefab = bulletImpactPrefabLow;
		}
		else {
			currBulletImpactPrefab = bulletImpactPrefab;
		}
	}
	
	/// <summary>
	/// Resets per-use state each time the manager hands the weapon out. The audio source is fetched
	/// only if none is held, and is given back in Released or OnDestroy.
	/// </summary>
	public void InitNew()
	{
		isTriggerDown = false;
		doesAmmoRequiredUpdating = false;
		
		remainingAmmoCount = maxAmmoCapacity;
		shootTime = 0.0f;
		
		timeSinceLastShot = float.PositiveInfinity;
		alreadyFired = false;
		
		if( audioSource == null ) {
			audioSource = AudioManager.Instance.FetchAvailableAudioSourceManual();
		}
	}
	
	public void Released()
	{
		ReleaseAudio();
	}
	
	void ReleaseAudio()
	{
		if( audioSource != null ) {
			AudioManager.Instance.ReleaseAudioSourceManual(audioSource);
			audioSource = null;
		}
	}
	
	void OnDestroy()
	{
		ReleaseAudio();
	}
	
	public virtual void PutAway()
	{
		isTriggerDown = false;	// Turn off
	}
	
	public virtual void TakeOut()
	{
		// Set so a touch still held from before the switch does not fire. It clears on release or
		// on a new press through TriggerState.
		alreadyFired = true;
		timeSinceLastShot = float.PositiveInfinity;
	}
	
	/// <summary>
	/// isBegan clears alreadyFired, so every fresh touch can fire at least once, even on a semiAuto
	/// weapon.
	/// </summary>
	public void TriggerState(bool isPressed, bool isBegan)
	{
		isTriggerDown = isPressed;
		if(isBegan)
		{
			alreadyFired = false;
		}
	}
	
	public virtual void FireRound()
	{
		UseAmmo(1);
		FireAudio();
		
		if( shootParticles != null ) {
			GameObject particles = CFX_SpawnSystem.SpawnAndPlay(shootParticles, muzzlePos.position, muzzlePos.rotation, true);
			// Particles live just long enough to reach maxRange, e.g. maxRange 14 at start speed
			// 28 gives 0.5s.
			particles.GetComponent<ParticleSystem>().startLifetime = maxRange / shootParticlesStartSpeed;
		}
	}
	
	// markII weapon has extra behavior to TARGET enemies instead of just shooting random "down-the-lane" baddies.
	void InternalFireSingleBullet(Vector3 targetDir, int bulletNum, bool isMultiLane)
	{
		if(Physics.Raycast (firePos, targetDir, out raycastHit, maxRange, hitLayerMask)) {
			HitObject(raycastHit);
			
			BulletTrailEffect(raycastHit.point, bulletNum);
		}
		else {
			// Don't need hit!=true check here because the markII weapons keep track of the baddies onscreen,
			// so they have no reason to shoot into nothing.
			if( isMultiLane ) {
				BulletTrailEffect(GetBulletTrailEndByLane(bulletNum), bulletNum);
			}
			else {
				BulletTrailEffect(GetBulletTrailEndForward(), 0);
			}
		}
	}
	
	/// <summary>
	/// markII fires one bullet per slot from GetNextEnemies. The slot index is both the lane and
	/// the trailEffects index, so trailEffects needs at least that many entries. An empty or
	/// disabled slot shoots straight down its lane.
	/// </summary>
	public void SingleShot()
	{
		if(markII)
		{
			var enemies = EnemyManager.instance.GetNextEnemies();
			
			Vector3 newTargetDir;
			
			for(int i = 0 ; i < enemies.Length ; i++)
			{
				if(enemies[i] != null && enemies[i].enabled) {
					
					newTargetDir = enemies[i].enemyBody.ClosestPointOnBounds(firePos) - firePos;
				
					InternalFireSingleBullet(newTargetDir, i, true);
				}
				else {
					//No enemy
					newTargetDir = GetBulletTrailEndByLane(i) - firePos;
					InternalFireSingleBullet(newTargetDir, i, true);
				}
			}
		}
		else
		{
			// basic single shot weapons (non-taptap-mechanics), all go downrange straight forward,
			// since they are never targeting specific baddies.
			InternalFireSingleBullet(aimPoint - firePos, 0, false);
		}
	}
	
	public virtual bool HitObject(RaycastHit hit)
	{
		bool hitSuccess = true;
		
		// Only objects tagged Enemy that have a rigidbody take damage. damage is truncated, so 1.9
		// deals 1.
		if(hit.transform.tag == "Enemy" && hit.rigidbody != null)
		{
			Enemy enemy = hit.rigidbody.GetComponent<Enemy>();
			
			// attempt to find a sibling Enemy component 
			if(enemy != null) {
				enemy.Damage((int)damage);
			}
			
			// Only when a force is configured does a disabled enemy count as a miss. It then gets
			// no impact effect and is not recorded by HitAllInRange. With zero force a disabled
			// enemy still counts as a hit.
			if(applyForceToEnemyOnHit != 0 && enemy != null) {
				if( enemy.enabled ) {
					hit.rigidbody.AddForce(new Vector3(applyForceToEnemyOnHit,0,0));
				}
				else {
					hitSuccess = false;
				}
			}
		}
		
		if( hitSuccess ) {
			ApplyHitEffect(hit);
		}
		
		return hitSuccess;
	}
	
	/// <summary>
	/// Returns true only if an Enemy component was found. The push applies whether or not the enemy
	/// is enabled, and no impact effect is spawned.
	/// </summary>
	public bool HitObject(Collider hit)
	{
		bool isEnemy = false;
		
		if(hit.transform.tag == "Enemy" && hit.attachedRigidbody != null)
		{
			Enemy enemy = hit.attachedRigidbody.GetComponent<Enemy>();
			
			// attempt to find a sibling Enemy component 
			if(enemy != null) {
				enemy.Damage((int)damage);
				isEnemy = true;
			}
			
			if(applyForceToEnemyOnHit != 0 && hit.attachedRigidbody != null) {
				hit.attachedRigidbody.AddForce(new Vector3(applyForceToEnemyOnHit,0,0));
			}
		}
		
		return isEnemy;
	}
	
	public virtual void ApplyHitEffect(RaycastHit hit)
	{
		// spawn an explosion where we hit something.
		Vector3 spot = hit.point;
		
		// don't parent it so we can decide to keep around vs. release it (i.e. use it for skull spawning).
		GameObject explodeEffect = CFX_SpawnSystem.SpawnAndPlay(currBulletImpactPrefab, spot, Quaternion.identity, true);
		
		if(hit.transform.tag == "Enemy")
		{
			// Accessing renderer.material gives this effect its own material instance, so the red
			// tint does not leak to other impacts.
			explodeEffect.renderer.material.color = Color.red;
		}
	}
	
	public virtual void ManualUpdate()
	{
		// Captured before adding deltaTime, to tell whether the weapon was already ready last
		// frame or only just became ready.
		float prevTimeSinceLastShot = timeSinceLastShot;
		
		// have to store this so we can check if the last shot fired was older than this time amount.
		timeSinceLastShot += Time.deltaTime;
		
		// -1 (unlimited) counts as having ammo; only exactly 0 stops firing.
		if( remainingAmmoCount != 0 ) {
			if (isTriggerDown) 
			{
				// only single shot, semi-auto weapons (that don't have binary triggers) need 
				// to check "alreadyFired" -- it becomes true every time we fire this round, until the trigger
				// is let-go.
				if (timeSinceLastShot > shootDelay && !alreadyFired) 
				{
					// You have to hold down the trigger for a single-shot weapon (unless you
					// hit it over and over but that's semi-auto)
					
					// for binary triggers (where hitting it once makes you fire continuously),
					// you don't have to lift finger and press again.
					// It sets "alreadyFired" back to false only when touch has finished.
					
					FireRound();
					
					// A semiAuto weapon fires once per press: the flag is set only by a shot, so a
					// press that comes before shootDelay has passed still fires once it has.
					if( semiAuto == true ) {
						// will reset this in ManualUpdate() {} if we are not holding on the fire button.
						alreadyFired = true;
					}
					
					// Example with shootDelay 0.13: prev 0.12 plus delta 0.03 gives 0.15, which
					// becomes (0.15-0.13)/2 = 0.01. Keeping part of the overshoot lets fast repeat
					// shots keep pace.
					if(prevTimeSinceLastShot > shootDelay) {
						// set it equal (to 0) if we're way over the shootDelay time since we're going slow.
						timeSinceLastShot = 0;
					}
					else {
						// set it back a little bit (to 1/2) if we're going too-fast to account for the lag between when we press it
						// and whne it actually goes off. this is an experimental solution.
						// so we don't "skip" shots by having 2.2 - 8.52 = -6.32 or something each time.
					    timeSinceLastShot = (timeSinceLastShot-shootDelay)/2;
					}
					
					shootTime = Time.time;	// Needed for the muzzle flash.
					if(muzzleFlash)	// show muzzle flash for just a tiny instant.
						muzzleFlash.enabled = true;
				}
				else
				{
					// check to shut off muzzleflash.
					if(muzzleFlash) {
						CheckMuzzleFlash();
					}
				}
			} 
			else // Must check this when when we're not firing, so the MC doesn't get "stuck" on.
			{
				if(muzzleFlash)
					CheckMuzzleFlash();
				
				alreadyFired = false;
			}
		}
		else
		{
			// With no ammo the flash is forced off, because nothing else will reach
			// CheckMuzzleFlash.
			if(muzzleFlash)
				muzzleFlash.enabled = false;
			
			alreadyFired = false;
		}
	}
	
	public void CheckMuzzleFlash()
	{
		// The flash stays lit for muzzleFlashDuration after shootTime, e.g. 0.05s.
		if(muzzleFlash.enabled && Time.time > shootTime+muzzleFlashDuration)
			muzzleFlash.enabled = false;
	}
	
	
	/// NOTE: isHitEnvironmentTerminating: when true, the shooting WILL terminate if it hits an environment-machine
	/// (which is a non-enemy in my terminology).
	public void HitAllInRange(bool isHitEnvironmentTerminating)
	{
		RaycastHit[] hits;
		
		bool isHit = false;
		Vector3 tempHitPos = Vector3.zero;	// used if basic weapon or isHit==false for markII
		bool foundEnemy = false;
		
		// NEW markII weapon
		if(markII)
		{
			var enemies = EnemyManager.instance.GetNextEnemies();
			
			for(int i = 0 ; i < enemies.Length ; i++) {
			
				if(enemies[i] != null && enemies[i].enabled) {
					
					Vector3 enemyPoint = enemies[i].enemyBody.ClosestPointOnBounds( firePos );
					
					// Only the downrange x distance is checked against maxRange, because lanes are
					// spread along z.
					if( enemyPoint.x - firePos.x <= maxRange ) {
						
						// Stretches the ray to cover the sideways offset. With dz 5 and maxRange
						// 14, the length is sqrt(25+196) ≈ 14.87.
						float rayLength = Mathf.Sqrt(Mathf.Pow((enemyPoint-firePos).z,2) + Mathf.Pow(maxRange,2));
						
						hits = Physics.RaycastAll( firePos, enemyPoint-firePos, rayLength, hitLayerMask );
						
						isHit = false;
						foundEnemy = false;
						
						// go through and find the closest hit on each object.
						// we can't just do hits[0] because we want to be able to go "through" powerups, breakables without having to shoot.
						// we can't do something like hits[length] because we don't want some enemy behind a 
						// breakable to auto-destroy it if we are shooting at them and there is no actual line-of-sight between
						// us and them.
						if(isHitEnvironmentTerminating == true && hits.Length > 1) {
							// Unity does not order RaycastAll results. Sorting lets the loop
							// damage every enemy up to the first successful non-enemy hit and stop
							// there.
							Array.Sort(hits, CompareHitsDistance);
						
							for(int hitIndex = 0 ; hitIndex < hits.Length ; hitIndex++)
							{
								if( HitObject(hits[hitIndex]) ) {
									isHit = true;
									tempHitPos = hits[hitIndex].point;
								
									if(hits[hitIndex].transform.tag != "Enemy")
										break;
								}
							}
						}
						// if you hit a powerup, we hit BOTH the powerup and then hte enemy behind it
						else {
							// Unsorted, so every hit is applied, and tempHitPos ends at the last
							// successful hit in array order, not the farthest one.
							for(int hitIndex = 0 ; hitIndex < hits.Length ; hitIndex++) {
								if( HitObject(hits[hitIndex]) ) {
									isHit = true;
									tempHitPos = hits[hitIndex].point;
							
									if(hits[hitIndex].transform.tag == "Enemy")
										foundEnemy = true;
								}
							}
						}
						
						// NEW markII weapons have prespecified behavior in which they target specific enemies
						// and then shoot down-the-lane anywhere if that enemy is not currently alive.
						if(isHit == true) {
							BulletTrailEffect(tempHitPos, i, foundEnemy);
						}
						else {
							BulletTrailEffect(GetBulletTrailEndByLane(i), i, false);
						}
					
					}
					else {
						BulletTrailEffect(GetBulletTrailEndByLane(i), i, false);
					}
				}
				else {
					BulletTrailEffect(GetBulletTrailEndByLane(i), i, false);
				}
			}
		}
		// Base "Axe" Weapon: basic behavior of hving to "aim" at stuff in front of us.
		else
		{
			hits = Physics.RaycastAll(firePos, aimPoint-firePos, maxRange, hitLayerMask);
			
			isHit = false;
			
			
			// go through and find the closest hit on each object.
			// we can't just do hits[0] because we want to be able to go "through" powerups, breakables without having to shoot.
			// we can't do something like hits[length] because we don't want some enemy behind a 
			// breakable to auto-destroy it if we are shooting at them and there is no actual line-of-sight between
			// us and them.
			if(isHitEnvironmentTerminating == true && hits.Length > 1) {
				Array.Sort(hits, CompareHitsDistance);
			
				for(int hitIndex = 0 ; hitIndex < hits.Length ; hitIndex++)
				{
					if( HitObject(hits[hitIndex]) ) {
						isHit = true;
						tempHitPos = hits[hitIndex].point;
					
						if(hits[hitIndex].transform.tag != "Enemy")
							break;
					}
				}
			}
			// if you hit a powerup, we hit BOTH the powerup and then hte enemy behind it
			else {
				foundEnemy = false;
				
				for(int hitIndex = 0 ; hitIndex < hits.Length ; hitIndex++) {
					if( HitObject(hits[hitIndex]) ) {
						isHit = true;
						tempHitPos = hits[hitIndex].point;
				
						if(hits[hitIndex].transform.tag == "Enemy")
							foundEnemy = true;
					}
				}
			}
			
			if(isHit == true) {
				BulletTrailEffect(tempHitPos, 0, foundEnemy);
			}
			else {
				BulletTrailEffect (GetBulletTrailEndForward(), 0, false );
			}
		}
	}
	
	/// <summary>
	/// Ascending by distance, nearest first.
	/// </summary>
	public int CompareHitsDistance(RaycastHit x, RaycastHit y) {
		return x.distance.CompareTo(y.distance);
	}
	
	public virtual void FireAudio()
	{
		// Random.Range excludes its int maximum, so any index is valid. fireSounds must be
		// non-empty, and InitNew must have fetched audioSource. The clip is assigned even when
		// audio is muted.
		int tempIndex = UnityEngine.Random.Range(0, fireSounds.Length);
		audioSource.clip = fireSounds[tempIndex];
	
		if( AudioManager.Instance.IsAudioPlayable ) {
			audioSource.Play();
		}
	}
	
	// We shouldn't really know WHERE the ammo comes from, but especially when using the dual-system with ammo,
	// we can't have a second copy of it because then we're always tracking the combined total of the two 
	// inventory systems rather than just one.
	protected void UseAmmo(int amount) {
		// Only a positive count is spent. -1 stays unlimited, and the count is clamped at 0. The
		// static flag reports that some weapon used ammo.
		if( remainingAmmoCount > 0 ) {
			// maxAmmoCapacity is set to -1 when using "UI wants new ammo amount" system.
			remainingAmmoCount -= amount;
			
			if(remainingAmmoCount < 0)
				remainingAmmoCount = 0;
			
			doesAmmoRequiredUpdating = true;
		}
	}
	
	public void RefillAmmo() {
		remainingAmmoCount = maxAmmoCapacity;
	}
	
	/**
	* point: The gameObject where the trail is suppose to go to
	* trailEffectIndex: The location where the trail was shot from for an alley-multi-shot weapon
	* hitWasEnemy: A parameter for the markII weapon, marks whether this hit was an enemy
	**/
	public virtual void BulletTrailEffect(Vector3 point, int trailEffectIndex, bool hitWasEnemy)
	{
		
		if(useTrailEffect) {
			// Needs muzzleFlash and a trailEffects entry at trailEffectIndex whenever trails are
			// on. hitWasEnemy is unused here and is for overrides.
			trailEffects[trailEffectIndex].Activate( muzzleFlash.transform.position, point );
		}
		//Otherwise don't do anything
	}
	
	public void BulletTrailEffect(Vector3 point, int trailEffectIndex)
	{
		
		if(useTrailEffect) {
			trailEffects[trailEffectIndex].Activate( muzzleFlash.transform.position, point );
		}
		//Otherwise don't do anything
	}
	
	/// <summary>
	/// -Vector3.left is +x. The end point is maxRange ahead at z = (lane-1)*5, so lanes 0, 1 and 2
	/// end at z -5, 0 and 5. The weapon's own z is dropped.
	/// </summary>
	protected Vector3 GetBulletTrailEndByLane(int lane)
	{
		return new Vector3(transform.position.x,transform.position.y,0) +
			-Vector3.left*maxRange +
			new Vector3(0,0,-distBetweenLanes+(lane*distBetweenLanes));
	}
	
	protected Vector3 GetBulletTrailEndForward()
	{
		return transform.position + transform.forward * maxRange;
	}
	
	/// Certain weapons override some of the information that the Ammo Management System has given us.
	/// for instance, the Leaf Blower doesn't shoot 1 per "click", so their equation of "10 ammo = fires 10 times"
	/// doesn't work for them: "10 ammo = fires 10 times * ?? something"
	protected void OverrideRemainingAmmoCount(int totalAmmo) {
		remainingAmmoCount = totalAmmo;
	}
	
	public virtual void PlayerDeath()
	{
	}
}
