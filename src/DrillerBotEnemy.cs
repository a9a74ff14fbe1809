/*
 * Runs a driller enemy that stays hidden behind cracked ground until the player is near and in its
 * lane, and then rises. MarkAsVisible withholds engageability, so it takes no damage and is not
 * targeted until UpdatePlayerPosition sees it less than 14 units ahead in the player's lane.
 * StartAnimation then shows the body, tweens it up 3 units over one second and spawns a particle
 * effect. Deactivate hides the body and kills the tween before the instance is reused.
 */
using UnityEngine;
using System.Collections;

public class DrillerBotEnemy : Enemy {

	private const string MAIN_ANIM = "Take 001";
	private float ACTIVATION_DISTANCE = 14f;

	bool animationActivated;
	public Animation anim;
	public Renderer crackedGround;
	public GameObject particleEffect;
	public Renderer bodyRenderer;

	// Use this for initialization
	protected override void Awake () {
		base.Awake();
	}

	public override void Init () {
		base.Init();
		// Re-posing here resets a reused instance to the clip's first frame before it is shown
		// again.
		SampleAnimation();
		bodyRenderer.enabled = false;
		crackedGround.enabled = true;
		animationActivated = false;
	}

	public override void SampleAnimation () {
		anim[MAIN_ANIM].enabled = true;
		anim[MAIN_ANIM].time = 0f;
		anim[MAIN_ANIM].weight = 1f;
		anim.Sample();
		anim[MAIN_ANIM].enabled = false;
	}

	public override void Clear () {
		base.Clear();
		animationActivated = false;
	}

	public override void UpdatePlayerPosition (Vector3 playerPos, int playerClosestLane) {
		base.UpdatePlayerPosition(playerPos, playerClosestLane);
		if(!animationActivated && IsVisible) {
			var dist = transform.position.x - playerPos.x;
			if(dist > 0f && dist < ACTIVATION_DISTANCE && LaneNum == playerClosestLane) {
				SetIsEngageableEnabled();
				bodyRenderer.enabled = true;
				StartAnimation();
			}
		}
	}
	
	void StartAnimation () {
		animationActivated = true;
		anim.Play();
		// The true argument makes the target relative, so the bot climbs 3 units from its current
		// position.
		Go.to(transform, 1f, new TweenConfig().position(new Vector3(0f, 3f, 0f), true).setEaseType(EaseType.Linear));
		crackedGround.enabled = false;
		CFX_SpawnSystem.Spawn(particleEffect, transform.position + new Vector3(0f, 3f, 0f), Quaternion.identity, true);
	}

	IEnumerator WaitAndSetToEngageable () {
		yield return new WaitForSeconds(1f);
		if(IsVisible) {
			SetIsEngageableEnabled();
		}
	}

	protected override void Deactivate ()
	{
		base.Deactivate();
		anim.Stop();
		anim.Sample();
		bodyRenderer.enabled = false;
		Go.killAllTweensWithTarget(transform);
	}

	protected override void MarkAsVisible() {
		base.MarkAsVisible();
		SetIsEngageableDisabled();
	}
}
