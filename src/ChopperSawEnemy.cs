/*
 * Alternates a saw enemy between its jump and saw animations while it is visible. ManualUpdate
 * adds frame time to a timer and flips the mode once the timer passes DURATION. hasSwitchedModes
 * limits the crossfade to one per change, and Init resets all three fields, so each reuse starts
 * in saw mode.
 */
using UnityEngine;

public class ChopperSawEnemy : Enemy {
	private const string JUMP = "jump";
	private const string SAW = "saw";
	private const float JUMP_SPEED = 0.7f;
	private const float SAW_SPEED = 1f;
	private float DURATION = 1.2f;

	public Animation anim;
	
	float timer;
	bool jumping;
	bool hasSwitchedModes;

	// Use this for initialization
	protected override void Awake () {
		base.Awake();
		anim[JUMP].speed = JUMP_SPEED;
		anim[SAW].speed = SAW_SPEED;
	}

	public override void SampleAnimation () {
		anim[SAW].enabled = true;
		anim[SAW].time = 0f;
		anim[SAW].weight = 1f;
		anim.Sample();
		anim[SAW].enabled = false;
	}

	public override void Init () {
		base.Init();
		timer = 0f;
		jumping = false;
		hasSwitchedModes = false;
	}

	public override void Clear ()
	{
		base.Clear();
		
	}

	public override void ManualUpdate () {
		base.ManualUpdate();
		if(IsVisible) {
			timer += Time.deltaTime;
			// With DURATION 1.2, the first visible frame crossfades to saw, then to jump after
			// about 1.2 seconds, and back again.
			if(timer > DURATION) {
				jumping = !jumping;
				hasSwitchedModes = false;
				timer = 0f;
			}
			if(!hasSwitchedModes) {
				hasSwitchedModes = true;
				if(jumping) {
					anim.CrossFade(JUMP);
				} else {
					anim.CrossFade(SAW);
				}
			}
		}
	}

	protected override void Deactivate ()
	{
		base.Deactivate();
		anim.Stop();
		anim.Sample();
	}
}
