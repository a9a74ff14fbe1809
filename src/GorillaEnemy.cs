/*
 * Runs a gorilla enemy that advances at half speed with an intro animation and switches to a
 * full-speed walk once it is less than 22 units ahead of the player. Init saves and then halves
 * the speed. MarkAsVisible crossfades to the intro, and StartAnimation, guarded by
 * animationActivated, restores the saved speed and crossfades to the walk. The low version has a
 * single clip, skips the intro and just plays its default clip.
 */
using UnityEngine;

public class GorillaEnemy : Enemy {
	private const string ANIMATION_WALK = "walk";
	private const string ANIMATION_INTRO = "intro";
	private const string ANIMATION_LOW = "Take 001";
	private const float WALK_SPEED = 1f;
	private const float INTRO_SPEED = 1f;
	private const float ACTIVATION_DISTANCE = 22f;

	public Animation anim;
	public bool isLowVersion;

	bool animationActivated;
	float startingForwardMotionSpeed;

	// Use this for initialization
	protected override void Awake () {
		base.Awake();
		if(isLowVersion) {
			anim[ANIMATION_LOW].speed = WALK_SPEED;
		} else {
			anim[ANIMATION_WALK].speed = WALK_SPEED;
			anim[ANIMATION_INTRO].speed = INTRO_SPEED;
		}
	}

	public override void SampleAnimation () {
		AnimationState currentAnim;
		if(isLowVersion) {
			currentAnim = anim[ANIMATION_LOW];
		} else {
			currentAnim = anim[ANIMATION_INTRO];
		}
		currentAnim.enabled = true;
		currentAnim.time = 0f;
		currentAnim.weight = 1f;
		anim.Sample();
		currentAnim.enabled = false;
	}

	public override void Init () {
		base.Init();
		animationActivated = false;
		// Saved after base.Init restores the default speed, so with a default of 4 the gorilla
		// moves at 2 until StartAnimation sets 4 again.
		startingForwardMotionSpeed = forwardMotionSpeed;
		forwardMotionSpeed /= 2f;
	}

	public override void Clear ()
	{
		base.Clear();
		animationActivated = false;
	}

	public override void UpdatePlayerPosition (Vector3 playerPos, int playerClosestLane) {
		base.UpdatePlayerPosition(playerPos, playerClosestLane);
		if(!animationActivated && IsVisible) {
			var dist = transform.position.x - playerPos.x;
			if(dist > 0f && dist < ACTIVATION_DISTANCE) {
				StartAnimation();
			}
		}
	}

	protected override void MarkAsVisible () {
		base.MarkAsVisible();
		if(!isLowVersion) {
			anim.CrossFade(ANIMATION_INTRO, 0.5f);
		}
	}
	
	void StartAnimation () {
		animationActivated = true;
		if(isLowVersion) {
			anim.Play();
		} else {
			anim.CrossFade(ANIMATION_WALK, 0.5f);
		}
		forwardMotionSpeed = startingForwardMotionSpeed;
	}

	protected override void Deactivate ()
	{
		base.Deactivate();
		anim.Stop();
		anim.Sample();
	}
}
