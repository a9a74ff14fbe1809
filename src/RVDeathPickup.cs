/*
 * After Init, moves the RV 40 units to the right over pullUpDuration seconds. It stops the dust at
 * 90% progress, then plays the stop clip and turns off the camera and itself.
 */
using UnityEngine;

public class RVDeathPickup : MonoBehaviour {

	[HideInInspector]
	public Vector3 lerpTo;
	
	private Vector3 lerpFrom;
	private float lerpProgress;
	public ParticleSystem dustParticles;
	
	[HideInInspector]
	public GameObject cam;
	
	
	public AudioClip rvDrive;
	public AudioClip rvStop;
	
	public float pullUpDuration = 1;

	// Use this for initialization
	public void Init (GameObject deathTransitionCamera) {
		cam = deathTransitionCamera;
		cam.camera.enabled = true;
		lerpFrom = transform.position;
		lerpProgress = 0;
		dustParticles.Play();
		// The target is fixed at 40 units right of the start.
		lerpTo = transform.position + (Vector3.right * 40.0f);
	}
	
	// Update is called once per frame
	void Update () {
		if (lerpProgress < 1)
		{
			if (lerpProgress >= .9f && dustParticles.isPlaying) 
			{
				dustParticles.Stop();
			}
			transform.position = Vector3.Lerp(lerpFrom, lerpTo, lerpProgress);
			// With pullUpDuration 1 at 60 fps, progress rises about 0.0167 per frame, so the move
			// takes about 60 frames.
			lerpProgress += Time.deltaTime * (1/pullUpDuration);
		}
		else
		{
			if (rvStop != null)
			{
				AudioManager.Instance.Play(rvStop);
			}
			Disable();
		} 
	}
	
	/// <summary>
	/// Turns off both the camera Init received and the RV object.
	/// </summary>
	public void Disable()
	{
		cam.camera.enabled = false;
		cam.SetActive(false);
		gameObject.SetActive(false);
	}
}
