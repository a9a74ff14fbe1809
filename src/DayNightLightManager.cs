/*
 * Drives day/night and zone-change lighting through one Animation component and a skybox blend
 * value. Awake caches the clip states and sets both cycle clips to speed 0, so Awake must run
 * before Init. Init resets the clip states and starts the cycle for zone 1. On each call,
 * ManualUpdateCycleProgress either eases the active cycle clip toward the given progress or, when
 * the zone number changes, cross-fades a zone clip and waits for it in a coroutine. Zone parity
 * picks the clips: even zones use farmlands-to-oilfields and night-to-day, odd zones use the other
 * pair.
 */
using UnityEngine;
using System.Collections;

public class DayNightLightManager : MonoBehaviour {
	private const string DAY_TO_NIGHT_ANIMATION_NAME = "DayToNight";
	private const string NIGHT_TO_DAY_ANIMATION_NAME = "NightToDay";
	private const string FARMLAND_TO_OILFIELDS_ANIMATION_NAME = "FarmlandsToOilfields";
	private const string OILFIELDS_TO_FARMLAND_ANIMATION_NAME = "OilfieldsToFarmlands";
	/// <summary>
	/// Scales deltaTime in the lerp below. At 60 fps each call closes about 0.17% of the remaining
	/// gap, so the clip trails the requested progress.
	/// </summary>
	private const float CYCLE_CHANGE_SPEED = 0.1f;
	
	public Material skyboxMat = null;
	
	private Animation dayNightAnimation;
	private AnimationState dayToNightAnimationState = null;
	private AnimationState nightToDayAnimationState = null;
	private AnimationState farmlandsToOilfieldsAnimationState = null;
	private AnimationState oilfieldsToFarmlandsAnimationState = null;
	private AnimationState activeCycleState = null;
	private Light dayNightLight = null;
	
	/// <summary>
	/// Starts at 1, the same zone Init plays, so being in zone 1 does not trigger a transition.
	/// </summary>
	private int prevZone = 1;
	/// <summary>
	/// This class only reads this value, so whatever else writes it decides the skybox blend.
	/// </summary>
	public float skyboxColorChangeVariable = 0f;
	/// <summary>
	/// While this is set, zone changes and cycle progress are ignored until the zone clip has
	/// finished.
	/// </summary>
	private bool isZoneTransitionInProgress = false;
	
	void Awake() {
		dayNightAnimation = animation;
		
		dayToNightAnimationState = dayNightAnimation[DAY_TO_NIGHT_ANIMATION_NAME];
		// Speed 0 stops the clip from advancing by itself; ManualUpdateCycleProgress sets its time
		// instead.
		dayToNightAnimationState.speed = 0;
		dayToNightAnimationState.time = 0;
		
		nightToDayAnimationState = dayNightAnimation[NIGHT_TO_DAY_ANIMATION_NAME];
		nightToDayAnimationState.speed = 0;		
		nightToDayAnimationState.time = 0;

		farmlandsToOilfieldsAnimationState = dayNightAnimation[FARMLAND_TO_OILFIELDS_ANIMATION_NAME];
		oilfieldsToFarmlandsAnimationState = dayNightAnimation[OILFIELDS_TO_FARMLAND_ANIMATION_NAME];
		
		dayNightLight = light;
	}
	
	public void Init() {
		dayToNightAnimationState.time = 0;
		nightToDayAnimationState.time = 0;		
		
		farmlandsToOilfieldsAnimationState.time = 0;
		oilfieldsToFarmlandsAnimationState.time = 0;		
		isZoneTransitionInProgress = false;
		SetSkybox(0f);
		
		SetupAndPlayNextCycleAnimation(1);
	}
	
	private void LowEndLighting() {
		dayNightLight.enabled = false;
		RenderSettings.ambientLight = Color.white;
	}
	
	private void SetSkybox(float percentage) {
		skyboxMat.SetFloat("_Blend", percentage);
	}
	
	public void ManualUpdateCycleProgress(float percentCompleteCycle, int zoneNum) {
		if(!isZoneTransitionInProgress) {
			// The call that first sees a new zone only starts the transition; it does not update
			// progress.
			if(prevZone != zoneNum) {
				TransitionToNewZone(zoneNum);
			} else {
				percentCompleteCycle = Mathf.Clamp(percentCompleteCycle, 0f, 1f);
				if(activeCycleState != null) {
					// Example: with time 0, a 10 s clip, progress 0.5 and deltaTime 0.02, the
					// target is 5 and the step is 5 × 0.002 = 0.01 s.
					activeCycleState.time = Mathf.Lerp(activeCycleState.time, activeCycleState.length * percentCompleteCycle, Time.deltaTime * CYCLE_CHANGE_SPEED);
				}
			}
		}
		SetSkybox(skyboxColorChangeVariable);
	}
	
	private void TransitionToNewZone(int zoneNum) {
		if(zoneNum % 2 == 0) {
			farmlandsToOilfieldsAnimationState.time = 0f;
			farmlandsToOilfieldsAnimationState.speed = 1f;
			animation.CrossFade(FARMLAND_TO_OILFIELDS_ANIMATION_NAME, 3f);
			isZoneTransitionInProgress = true;
		} else {
			oilfieldsToFarmlandsAnimationState.time = 0f;
			oilfieldsToFarmlandsAnimationState.speed = 1f;
			animation.CrossFade(OILFIELDS_TO_FARMLAND_ANIMATION_NAME, 3f);
			isZoneTransitionInProgress = true;
		}
		
		StartCoroutine(WaitForZoneBlendToBeComplete(zoneNum));
	}
	
	private IEnumerator WaitForZoneBlendToBeComplete(int zoneNum) {
		if(zoneNum % 2 == 0) {
			// Waits for the zone clip's full length before switching to the new zone's cycle clip.
			yield return new WaitForSeconds(farmlandsToOilfieldsAnimationState.length);
		} else {
			yield return new WaitForSeconds(oilfieldsToFarmlandsAnimationState.length);
		}
		
		// This sets prevZone to the zone captured when the transition began, so a zone change made
		// during the wait is caught on the next call.
		SetupAndPlayNextCycleAnimation(zoneNum);
		isZoneTransitionInProgress = false;
	}
	
	private void SetupAndPlayNextCycleAnimation(int newZone) {
		string animationName = string.Empty;
		prevZone = newZone;
		if(newZone % 2 == 0) {
			activeCycleState = nightToDayAnimationState;
			animationName = NIGHT_TO_DAY_ANIMATION_NAME;
		} else {
			activeCycleState = dayToNightAnimationState;
			animationName = DAY_TO_NIGHT_ANIMATION_NAME;
		}
		
		// The cycle clip restarts at time 0 and, at speed 0, stays there until progress updates
		// move it.
		activeCycleState.time = 0;
		dayNightAnimation.Play(animationName);
	}
	
	public void End() {
		dayNightAnimation.Stop();
	}
	
	void OnDestroy() {
		// Resets the skybox blend to 0 so the material is not left partway through a blend.
		SetSkybox(0f);
	}
}
