/*
 * Base class for pooled enemies, driven by manual calls instead of Unity's own update. Awake
 * captures defaults and parks the enemy disabled. Setup assigns its lane, parking spot and effect
 * quality, and Init resets health and enables it. UpdatePlayerPosition marks it visible when it is
 * within range and in the camera frustum, and retires it once the player has passed it and it is
 * out of view. Damage and the Kill methods lead to Death, which grants rewards, raises events and
 * deactivates the enemy.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {
	/// <summary>
	/// Slow scales forward motion to 1% for 0.15 seconds, after which ManualUpdate restores full
	/// speed.
	/// </summary>
	protected const float SLOW_DURATION = 0.15f;
	protected const float SLOW_COEFFICIENT = 0.01f;

	public static int NUM_OF_ENEMY_TYPES = 8;

	public enum EnemyTypes {
		ChopperSaw,
		Gorilla,
		TankBot,
		DrillerBot,
		Suppressor,
		ExplodingBarrel,
		ChopperNano,
		ChopperMini
	}

	public EnemyTypes enemyType;

	public bool shouldApplyForwardMotion = true;

	public int maxHealth;
	int health;
	public int nutReward;

	float defaultForwardMotionSpeed;
	public float forwardMotionSpeed;

	int laneNum;

	public HealthBar healthBar;

	public GameObject deathExplosionPrefab;
	public GameObject nutExplosionPrefab;
	public GameObject deathExplosionPrefabLOW;
	public GameObject nutExplosionPrefabLOW;
	GameObject currDeathExplosionPrefab;
	GameObject currNutExplosionPrefab;

	public bool chainExplosion;

	public bool playRobotDeathSound = true;

	public float levelReward = 15f;
	public float levelPenalty = 5f;
	public event EventHandler myInit;
	public event EventHandler myDamage;
	public event EventHandler myDeath;

	bool isVisible;
	public Collider enemyBody;
	public bool killOnPlayerImpact;
	/// <summary>
	/// Static and shared by all enemies, so it must hold the current camera planes before any
	/// UpdatePlayerPosition call; EnemyManager sets it each frame.
	/// </summary>
	public static Plane[] camFrustumPlanes;
	/// <summary>
	/// Gates Damage and whether EnemyManager may choose this enemy as a next target.
	/// </summary>
	bool isEngageable;
	public Renderer bodyRendererForBounds;

	protected float currentSpeedCoefficient = 1f;
	private float slowEndTime;

	[HideInInspector]
	public bool slowed;

	public Collider[] attachedColliders;

	Quaternion defaultRot;
	Vector3 deathPos;

	bool isKinematicDefault = true;

	public bool IsVisible {
		get {
			return isVisible;
		}
	}

	public bool IsEngageable {
		get {
			return isEngageable;
		}
	}
	
	protected void SetIsEngageableEnabled () {
		isEngageable = true;
	}
	
	protected void SetIsEngageableDisabled () {
		isEngageable = false;
	}

	/// <summary>
	/// The setter also moves the enemy to this spot, and Deactivate returns it there.
	/// </summary>
	public Vector3 DeathPos {
		get {
			return deathPos;
		}
		set {	
			deathPos = value;
			transform.position = deathPos;
		}
	}

	// Use this for initialization
	protected virtual void Awake () {
		defaultForwardMotionSpeed = forwardMotionSpeed;
		this.enabled = false;
		isVisible = false;
		isEngageable = false;

		defaultRot = transform.rotation;
		// Read before DisablePhysics changes isKinematic, so the physics toggles only touch bodies
		// that start non-kinematic.
		isKinematicDefault = rigidbody.isKinematic;

		SampleAnimation();

		DisablePhysics();
		bodyRendererForBounds.enabled = false;
	}

	public virtual void SampleAnimation () {}

	//---------- Health --------//
	public int Health {
		get {
			return health;
		}
	}

	//---------- Lane Number --------//

	public int LaneNum {
		get {
			return laneNum;
		}
		set {
			laneNum = value;
		}
	}

	public void Setup(int laneNum, Vector3 deathPos, bool isLow) {
		LaneNum = laneNum;
		DeathPos = deathPos;

		if(isLow) {
			currDeathExplosionPrefab = deathExplosionPrefabLOW;
			currNutExplosionPrefab = nutExplosionPrefabLOW;
		} else {
			currDeathExplosionPrefab = deathExplosionPrefab;
			currNutExplosionPrefab = nutExplosionPrefab;
		}
	}

	/// <summary>
	/// Each reuse starts here, restoring health, speed and slow state, and then clearing
	/// visibility; the enemy stays inert until UpdatePlayerPosition marks it visible.
	/// </summary>
	public virtual void Init () {
		
		health = maxHealth;
		currentSpeedCoefficient = 1f;
		slowEndTime = 0f;
		forwardMotionSpeed = defaultForwardMotionSpeed;
		shouldApplyForwardMotion = true;
		slowed = false;

		if(healthBar != null) {
			healthBar.Init(maxHealth);
		}

		if(myInit != null) {
			myInit();
		}
		this.enabled = true;
		isVisible = false;
		isEngageable = false;
		bodyRendererForBounds.enabled = true;
		EnablePhysics();
		
	}

	public virtual void Clear () {
		if(enabled) {
			Deactivate();
		}
	}

	public virtual void ManualUpdate () {
		// Slow ends only through this check, so an enemy that is not visible stays slowed.
		if(isVisible && slowed && Time.time > slowEndTime) {
			DefaultSpeed();
		}
	}

	public void ManualFixedUpdate () {
		if(isVisible && shouldApplyForwardMotion) {
			// Moves toward negative x; with a speed of 4 and a 0.02 fixed step it moves 0.08 units
			// per step, or 0.0008 while slowed.
			rigidbody.MovePosition(rigidbody.position + Vector3.left * forwardMotionSpeed * Time.fixedDeltaTime * currentSpeedCoefficient);
		}
	}

	public virtual void UpdatePlayerPosition (Vector3 playerPos, int playerClosestLane) {
		if(isVisible) {
			// A passed, off-camera enemy that is still engageable was never killed, so the player
			// loses levelPenalty of progress.
			if (playerPos.x > transform.position.x && !IsVisibleFromCamera()) {
				if(isEngageable) {
					GameStats.instance.UpdateNextLevelProgressAmount(-levelPenalty, true);
				}

				Deactivate();
			}
		} else {
			if(playerPos.x < transform.position.x) {
				// An enemy becomes visible only when it is less than 100 units ahead and its
				// bounds touch the frustum.
				if(transform.position.x - playerPos.x < 100f && IsVisibleFromCamera()) {
					MarkAsVisible();
				}
			}
		}
	}

	private bool IsVisibleFromCamera() {
		return GeometryUtility.TestPlanesAABB(camFrustumPlanes, bodyRendererForBounds.bounds);
	}

	protected virtual void MarkAsVisible () {
		isVisible = true;
		isEngageable = true;
		EnablePhysics();
	}

	protected virtual void Deactivate () {
		// The enabled check makes repeated calls harmless, since Clear, Death and retirement can
		// all reach this.
		if(this.enabled) {
			DisablePhysics();
			transform.position = deathPos;
			transform.rotation = defaultRot;
			isEngageable = false;
			isVisible = false;
			this.enabled = false;
			bodyRendererForBounds.enabled = false;
		}
	}

	protected void DisablePhysics () {
		if(!isKinematicDefault) {
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
			rigidbody.isKinematic = true;
		}
		foreach(var col in attachedColliders) {
			col.enabled = false;
		}
	}

	protected void EnablePhysics () {
		if(!isKinematicDefault) {
			rigidbody.isKinematic = false;
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
		}
		foreach(var col in attachedColliders) {
			col.enabled = true;
		}
	}

	//---------- Damage and Death -----------------//

	public void Damage (int damage) {
		// A dead or non-engageable enemy ignores hits, so Death runs only once through this path.
		if(health == 0 || !IsEngageable) {
			return;		
		}

		health -= damage;

		if(health <= 0) {
			health = 0;
		}

		if(healthBar != null) {
			// Fraction of full health, e.g. 30 of 40 gives 0.75.
			healthBar.SetHealth((float)health / (float)maxHealth);
		}

		if(myDamage != null) {
			myDamage();
		}

		if(health == 0) {
			Death(true);
		}
	}

	public void KillWithoutReward () {
		health = 0;
		if(healthBar != null) {
			healthBar.SetHealth(0f);
		}
		if(myDamage != null) {
			myDamage();
		}
		Death(false);
	}

	public void KillWithReward () {
		health = 0;
		if(healthBar != null) {
			healthBar.SetHealth(0f);
		}
		if(myDamage != null) {
			myDamage();
		}
		Death(true);
	}

	/// <summary>
	/// The effect position is read before Deactivate moves the enemy to its parking spot, so
	/// explosions appear where it died.
	/// </summary>
	private void Death (bool withReward) {
		AudioManager.Instance.PlayRandom(SoundsGeneral.Instance.robotDeath);
		Vector3 pos = new Vector3(transform.position.x, transform.position.y + 1f, transform.position.z);
		if(currDeathExplosionPrefab != null && !chainExplosion) {
			CFX_SpawnSystem.SpawnAndPlay(currDeathExplosionPrefab, pos, Quaternion.identity, true);
		} else if(currDeathExplosionPrefab != null && chainExplosion){
			// For a chain explosion, the spawned effect's ExplosionDamage is started so that it
			// deals damage of its own.
			GameObject go = CFX_SpawnSystem.SpawnAndPlay(currDeathExplosionPrefab, pos, Quaternion.identity, true);
			ExplosionDamage ed = go.GetComponent<ExplosionDamage>();
			ed.Go();
		}

		if(withReward) {
			if(currNutExplosionPrefab != null) {
				CFX_SpawnSystem.SpawnAndPlay(currNutExplosionPrefab, pos, Quaternion.identity, true);
			}
		
			GameStats.instance.AddNuts(nutReward);
			// XP is the nut reward times both rank factors, truncated to an int.
			GameStats.instance.AddKillXP((int)(nutReward * RankPointManager.currentRankMultiplier * RankPointManager.rankPointsToNuts));
			GameStats.instance.UpdateNextLevelProgressAmount(levelReward, false);
		}
		GameStats.instance.KillRobot(enemyType);

		if(myDeath != null) {
			myDeath();
		}

		Deactivate();
	}
	
	//Manual update goes back to default
	public void Slow () {
		slowed = true;
		slowEndTime = Time.time + SLOW_DURATION;
		currentSpeedCoefficient = SLOW_COEFFICIENT;
	}

	public void DefaultSpeed () {
		slowed = false;
		currentSpeedCoefficient = 1f;
	}

	// Delegates
	public delegate void EventHandler();
}
