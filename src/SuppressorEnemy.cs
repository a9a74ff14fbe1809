/*
 * Cycles a suppressor enemy between walking and standing still to shoot, keeping its weapon in
 * step. ManualUpdate advances shootTime scaled by the slow coefficient, walking for 1.4 seconds
 * and then shooting for 0.7. Each mode change crossfades once and toggles forward motion. While
 * the enemy is visible, the weapon gets the current state and its own update every frame.
 */
using UnityEngine;

public class SuppressorEnemy : Enemy {
	private const string WALK = "walk";
	private const string SHOOT = "shoot";
	private const float WALK_SPEED = -1.5f;
	private const float SHOOT_SPEED = 1f;
	private const float DURATION_DELAY = 1.4f;
	private const float DURATION_SHOOT = 0.7f;

	public Animation anim;
	public SuppressorWeapon supp;

	bool shooting;
	float shootTime;
	bool hasSwitchedModes;

	// Use this for initialization
	protected override void Awake () {
		base.Awake();
		// A negative speed plays the walk clip backwards.
		anim[WALK].speed = WALK_SPEED;
		anim[SHOOT].speed = SHOOT_SPEED;
	}

	public override void SampleAnimation () {
		anim[WALK].enabled = true;
		anim[WALK].time = 0f;
		anim[WALK].weight = 1f;
		anim.Sample();
		anim[WALK].enabled = false;
	}

	public override void Init () {
		base.Init();
		shootTime = 0f;
		shooting = false;
		hasSwitchedModes = false;
		supp.Init();
	}

	public override void Clear () {
		base.Clear();
		supp.Clear();
	}

	public override void ManualUpdate () {
		base.ManualUpdate();
		if(IsVisible) {
			// While slowed to 0.01, one second of play adds only 0.01 seconds, stretching the
			// cycle.
			shootTime += Time.deltaTime * currentSpeedCoefficient;
			if(shooting) {
				if(shootTime > DURATION_SHOOT) {
					shooting = !shooting;
					hasSwitchedModes = false;
					shootTime = 0f;
				}
			} else {
				if(shootTime > DURATION_DELAY) {
					shooting = !shooting;
					hasSwitchedModes = false;
					shootTime = 0f;
				}
			}

			if(!hasSwitchedModes) {
				hasSwitchedModes = true;
				if(shooting) {
					anim.CrossFade(SHOOT);
					shouldApplyForwardMotion = false;
				} else {
					anim.CrossFade(WALK);
					shouldApplyForwardMotion = true;
				}
			}

			supp.TriggerState(shooting);

			supp.ManualUpdate();
		}
	}

	protected override void Deactivate ()
	{
		base.Deactivate();
		supp.Clear();
		anim.Stop();
		anim.Sample();
	}
}
