/*
 * Moves the RV from its first enabled position toward stopTarget as a caller feeds Drive a
 * progress from 0 to 1. Wheels spin until 0.9 progress, then dust gives way to glass particles.
 * Each enable resets the position, replays the dust, starts the sky intro and turns on RVFadeIn.
 */
using UnityEngine;

public class RVDrive : MonoBehaviour {

	public Transform stopTarget;
	private Vector3 lerpFrom;
	public ParticleSystem dustParticles;
	public GameObject glassParticles;
	public Transform[] wheelsSpin;
	private SkyMover skyMover;
	
	public RVFadeIn rvFadeIn;
	
	private bool isFirstDriveUpdate;

	void Awake()
	{
		// A zero position marks "start not yet recorded"; OnEnable fills it in on the first
		// enable.
		lerpFrom = Vector3.zero;
		skyMover = FindObjectOfType(typeof(SkyMover)) as SkyMover;
	}
	
	void OnEnable () {
		if (lerpFrom == Vector3.zero) {
			lerpFrom = transform.position;
		} else {
			transform.position = lerpFrom;
		}
		
		dustParticles.Play();
		
		if (skyMover != null) {
			StartCoroutine(skyMover.Intro());
		}
		
		rvFadeIn.enabled = true;
		
		isFirstDriveUpdate = true;
	}
	
	public void Drive(float lerpProgress)
	{
		// The drive sound plays once per enable.
		if (isFirstDriveUpdate) {
			if (SoundsGeneral.Instance != null) {
				AudioManager.Instance.Play(SoundsGeneral.Instance.introTruckDrive);
			}
			isFirstDriveUpdate = false;
		}
		
		if (lerpProgress < 1) {
			transform.position = Vector3.Lerp(lerpFrom, stopTarget.position, lerpProgress);
			//stop particles .9/1 of the way there.
			if (lerpProgress >= .9 ){
				dustParticles.Stop();
				glassParticles.GetComponent<ShurikenCluster>().PlayParticles();
			} else {
				foreach (Transform t in wheelsSpin) {
					 // Spins each wheel at -1000 degrees per second about its x axis.
					 t.Rotate(new Vector3(-1000 * Time.deltaTime, 0, 0));	
				}	
			}
			
		} else {
			// At progress 1 or more the position is left unchanged, and the smash sound plays on
			// each such call.
			if (SoundsGeneral.Instance != null) {
				AudioManager.Instance.Play(SoundsGeneral.Instance.introGlassSmash);
			}
		}
	}
}
