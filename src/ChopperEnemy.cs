/*
 * Plays a chopper enemy's attack animation once, when the enemy is visible and comes within 22
 * units ahead of the player. Awake sets the clip speeds, and UpdatePlayerPosition runs the base
 * visibility logic before checking the range. animationActivated, reset by Init and Clear, stops a
 * second start until the next reuse.
 */
using UnityEngine;
using System.Collections;

public class ChopperEnemy : Enemy {
	private const string ANIMATION_A = "animA";
	private const string ANIMATION_B = "animB";
	private const string ANIMATION_LOOP = "chopperloop";
	private const float A_SPEED = 1f;
	private const float B_SPEED = 0.5f;
	private float ACTIVATION_DISTANCE = 22f;

	public Animation anim;
	bool animationActivated;
	public bool isLowVersion;

	// Use this for initialization
	protected override void Awake () {
		base.Awake();
		anim[ANIMATION_A].speed = A_SPEED;
		if(!isLowVersion) {
			anim[ANIMATION_B].speed = B_SPEED;
		}
	}

	/// <summary>
	/// Poses the model at animA's first frame and then disables the clip, so the model shows that
	/// pose without the clip playing.
	/// </summary>
	public override void SampleAnimation () {
		anim[ANIMATION_A].enabled = true;
		anim[ANIMATION_A].time = 0f;
		anim[ANIMATION_A].weight = 1f;
		anim.Sample();
		anim[ANIMATION_A].enabled = false;
	}

	public override void Init () {
		base.Init();
		animationActivated = false;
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
			// Fires only while the enemy is ahead: player at x 10 and enemy at x 30 gives dist 20,
			// under 22, so it starts; at x 35 it waits.
			if(dist > 0f && dist < ACTIVATION_DISTANCE) {
				StartAnimation();
			}
		}
	}
	
	void StartAnimation () {
		animationActivated = true;
		if(isLowVersion) {
			anim.Play();
		} else {
			// The integer Range excludes its upper bound, so A and B are equally likely; A hands
			// over to the loop clip after A's length.
			if(Random.Range(0,2) == 1) {
				anim.Play(ANIMATION_A);
				StartCoroutine(WaitAndPlayAnimation(anim[ANIMATION_A].length, anim, ANIMATION_LOOP));
			} else {
				anim.Play(ANIMATION_B);
			}
		}
		
	}

	IEnumerator WaitAndPlayAnimation (float length, Animation anim, string animationName) {
		yield return new WaitForSeconds(length);
		anim.Play(animationName);
	}

	protected override void Deactivate ()
	{
		base.Deactivate();
	}
}
