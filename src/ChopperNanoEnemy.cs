/*
 * Enemy that plays its activation animation once, when the player is visible and less than 22
 * units behind it along x.
 */
using UnityEngine;

public class ChopperNanoEnemy : Enemy {
	
	public Animation anim;
	private bool animationActivated;
	private float ACTIVATION_DISTANCE = 22f;
	
	public override void Init () {
		base.Init();
		animationActivated = false;
	}
	
	/// <summary>
	/// The animation starts at most once per Init.
	/// </summary>
	public override void UpdatePlayerPosition(Vector3 playerPos, int playerClosestLane) {
		base.UpdatePlayerPosition(playerPos, playerClosestLane);		
		// Only start animating when in range
		if(!animationActivated && IsVisible) {			
			// This is positive only while the chopper is ahead of the player on x. For example, a
			// chopper at 100 and a player at 85 give 15, which is inside the range, so the
			// animation starts.
			float playerDistanceFromChopper = transform.position.x - playerPos.x;		
			if(playerDistanceFromChopper > 0 && playerDistanceFromChopper < ACTIVATION_DISTANCE) {
				StartAnimation();
			}
		}
	}
	
	
	private void StartAnimation() {
		animationActivated = true;
		if(!Platforms.IsMobileSlow) {
			// Slow mobile platforms keep the clip's own speed; every other platform gets a random
			// rate from 1 to 2.
			anim["chopperActivate"].speed = Random.Range(1f,2f);
		}
		anim.Play();
	}
}
