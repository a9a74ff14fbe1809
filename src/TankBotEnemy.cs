/*
 * An Enemy with a single laser shot per Init. UpdatePlayerPosition starts a charge when the bot is
 * visible, in the player's lane and ahead of the player within 17 units. ManualUpdate grows the
 * red ball and reddens the indicator for 1.2 charge seconds, then fires. The beam's trigger
 * collider stays on while the beam stretches, for at least a second. Awake records the starting
 * scales and colour so Init can restore them when the object is reused.
 */
using UnityEngine;

using Debug = UnityEngine.Debug;

public class TankBotEnemy : Enemy {
	/// <summary>
	/// Names the clip in laserActivationAnimation that SampleAnimation, ActivateLaser and
	/// Deactivate drive.
	/// </summary>
	private const string ANIMATION_LASER_ACTIVATION = "tankbotActivate";
	
	private const float LASER_ACTIVATION_DISTANCE = 17f;
	
	public Transform redBall;
	
	public Transform laserBodyTransform;
	public LineRenderer laserLineRenderer;
	public Transform laserTriggerParent;
	public BoxCollider laserTriggerCollider;
	public Animation laserActivationAnimation;

	public Transform indicator;
	
	private float laserChargeTimeMax = 1.2f;
	
	private bool isLaserActivated;
	private float laserChargeTimeElapsed;
	
	/// <summary>
	/// Set when the laser fires and cleared only in Init, so the bot never charges twice before
	/// being reset.
	/// </summary>
	private bool hasLaserBeenDischarged;
	
	private Vector3 indicatorStartingLocalScale;
	private Vector3 redBallStartingLocalScale;
	
	private Vector3 laserBodyStartingLocalScale;
	
	private bool isLaserCast;
	private float timeLaserWasOn;
	
	private Color startingColor;

	protected override void Awake() {
		base.Awake();

		redBallStartingLocalScale = redBall.localScale;
		laserBodyStartingLocalScale = laserBodyTransform.localScale;
		indicatorStartingLocalScale = indicator.transform.localScale;
		
		// The indicator's original colour is kept because charging fades it toward red and Init
		// must undo that.
		startingColor = indicator.GetComponent<tk2dSprite>().color;
	}
	
	// Required to initialize the animation for the first time
	public override void SampleAnimation() {
		// The clip is enabled at time 0 with full weight, sampled once to apply that pose, then
		// disabled so it does not keep playing.
		laserActivationAnimation[ANIMATION_LASER_ACTIVATION].enabled = true;
		laserActivationAnimation[ANIMATION_LASER_ACTIVATION].time = 0f;
		laserActivationAnimation[ANIMATION_LASER_ACTIVATION].weight = 1f;
		
		laserActivationAnimation.Sample();
		
		laserActivationAnimation[ANIMATION_LASER_ACTIVATION].enabled = false;
	}
	
	public override void Init() {
		base.Init();

		isLaserCast = false;
		timeLaserWasOn = 0f;

		redBall.localScale = redBallStartingLocalScale;
		redBall.renderer.enabled = false;
		laserBodyTransform.localScale = laserBodyStartingLocalScale;

		laserLineRenderer.enabled = false;

		// Firing stretches the trigger parent in y, so reuse returns it to unit scale.
		laserTriggerParent.localScale = Vector3.one;
		laserTriggerCollider.enabled = false;

		isLaserActivated = false;
		laserChargeTimeElapsed = 0f;
		
		hasLaserBeenDischarged = false;
		
		indicator.gameObject.SetActive(false);
		
		indicator.GetComponent<tk2dSprite>().color = startingColor;
	}

	public override void Clear() {
		base.Clear();

		isLaserCast = false;

		redBall.renderer.enabled = false;

		laserLineRenderer.enabled = false;
		laserTriggerCollider.enabled = false;
		
		indicator.gameObject.SetActive(false);
	}

	public override void UpdatePlayerPosition(Vector3 playerPos, int playerClosestLane) {
		base.UpdatePlayerPosition(playerPos, playerClosestLane);
		
		// hasLaserBeenDischarged makes the laser a one-shot per Init; activation also needs the
		// enemy on screen.
		if(!isLaserActivated 
		   && !hasLaserBeenDischarged 
		   && IsVisible) {
			
			// A positive dx means the bot is ahead of the player in x. A dx of 10 in the same lane
			// triggers the charge. A dx of -3 or 20 does not.
			float dx = transform.position.x- playerPos.x;

			if(dx > 0 && dx < LASER_ACTIVATION_DISTANCE 
			   && LaneNum == playerClosestLane) {
				ActivateLaser();
			}
		}
	}

	public override void ManualUpdate() {
		base.ManualUpdate();
		
		if(IsVisible) {
			if(isLaserActivated) {
				// The charge is scaled by the speed coefficient: at 2 the 1.2-second charge takes
				// 0.6 seconds.
				laserChargeTimeElapsed += Time.deltaTime * currentSpeedCoefficient;
				
				// Cap to prevent going past
				laserChargeTimeElapsed = Mathf.Clamp(laserChargeTimeElapsed, 0f, laserChargeTimeMax);

				// The scale is multiplied again every frame, so growth compounds and speeds up as
				// the charge builds. At full charge each frame multiplies it by 1.048.
				redBall.localScale = redBall.localScale * (1f + laserChargeTimeElapsed * 0.04f);
				
				// Fade to red
				
				Color c = indicator.GetComponent<tk2dSprite>().color;
				
				// Green and blue fall by 0.5 per second of plain deltaTime, not scaled by the
				// speed coefficient, shifting the sprite toward red.
				c.g -= Time.deltaTime * 0.5f;
				c.b -= Time.deltaTime * 0.5f;

				indicator.GetComponent<tk2dSprite>().color = c;
				
				if(laserChargeTimeElapsed >= laserChargeTimeMax) {
					FireLaser();
				}
			}

			if(isLaserCast) {
				timeLaserWasOn += Time.deltaTime;
				
				// The beam ends only when its x scale is above 0.3 and it has been on for over a
				// second. Until then x grows 2 per second, and the trigger parent's y follows at
				// 200 times x, so x = 0.25 gives 50.
				if(laserBodyTransform.localScale.x > 0.3f
				   && timeLaserWasOn > 1f) {
					isLaserCast = false;
					
					laserLineRenderer.enabled = false;
					laserTriggerCollider.enabled = false;
					
					timeLaserWasOn = 0f;
				}
				else {
					Vector3 scale = laserBodyTransform.transform.localScale;
					scale.x += Time.deltaTime * 2f;
					
					laserBodyTransform.transform.localScale = scale;
					laserTriggerParent.transform.localScale = new Vector3(1f, scale.x * 200f, 1f);
				}
			}
		}
		 
	}

	private void ActivateLaser() {
		isLaserActivated = true;

		laserActivationAnimation.Play();

		redBall.renderer.enabled = true;

		indicator.gameObject.SetActive(true);

		indicator.localScale = indicatorStartingLocalScale;

		// Pops the indicator to three times its size over 0.9 seconds. FireLaser later shrinks it
		// to zero in 0.1 seconds.
		Go.to(indicator, 0.9f, new TweenConfig().scale(3f, false).setEaseType(EaseType.ElasticOut));
	}

	private void FireLaser() {
		isLaserActivated = false;
		hasLaserBeenDischarged = true;

		redBall.renderer.enabled = false;

		laserLineRenderer.enabled = true;
		laserTriggerCollider.enabled = true;

		// The beam only grows, and only times out, through ManualUpdate while isLaserCast is set.
		// The flag is therefore set only when the bot is active in the hierarchy.
		if(gameObject.activeInHierarchy) {
			isLaserCast = true;
		}

		AudioManager.Instance.Play(SoundsGeneral.Instance.laserbotFire);
		
		redBall.renderer.enabled = false;

		Go.to(indicator, 0.1f, new TweenConfig().scale(0f, false).setEaseType(EaseType.QuadIn));
	}

	protected override void Deactivate() {
		base.Deactivate();
		
		indicator.gameObject.SetActive(false);
		laserTriggerCollider.enabled = false;

		// Stopping and then sampling applies the stopped clip state to the pose at once.
		laserActivationAnimation.Stop();
		laserActivationAnimation.Sample();
	}
}
