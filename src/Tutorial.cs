/*
 * Pauses gameplay while a tutorial overlay is shown. Activate zeroes the time scale and stops
 * input and manual updates, and input to dismiss the overlay is accepted after 0.75 real seconds.
 * Close restores everything over the following frames, then hides the overlay.
 */
using UnityEngine;
using System.Collections;

public class Tutorial : MonoBehaviour {

	private bool touchBegan = false;
	private bool enableInput = false;
	
	void Awake() {
	
		Activate ();	
	}
	
	public void Activate() {
		touchBegan = false;
		enableInput = false;
		enabled = true;
		StartCoroutine(WaitAndEnableInput ());	
		
		PrimaryController.runInputManagerUpdates = false;
		PrimaryController.playAllManualUpdates = false;
		TimeManager.SetSpecificTimeScale(0f);
	}
	
	public virtual void ObjectActions(GameObject go) {
		// to show an object we just turn on its renderer
		go.renderer.enabled = true;
	}
	
	// Delay enabling fingerup close until the current long press wears off
	IEnumerator WaitAndEnableInput() {
		
		float realTimeStart = Time.realtimeSinceStartup;
		// Uses real time because the time scale is 0 while the tutorial is up, so scaled time
		// would not advance.
		while(Time.realtimeSinceStartup - realTimeStart < 0.75f) {
			yield return null;
		}
		
		enableInput = true;
	}
	
	public IEnumerator Close() {
		yield return null;

		// Each restore step waits a frame, and input comes back last, after the time scale and
		// manual updates.
		TimeManager.SetRegularTimeScale();	
		yield return null;
		
		PrimaryController.playAllManualUpdates = true;
		PrimaryController.runInputManagerUpdates = true;
		
		InputManager.SetLockUntilFingerUpOrNoFingers();

		PrimaryController primCont = FindObjectOfType( typeof( PrimaryController ) ) as PrimaryController; 	
		primCont.playerController.DeactivateMovementActionReadyStance();
		
		gameObject.SetActive(false);
		transform.position = new Vector3(-1500f, 0f, 0f);

	}
	
	void Update() {
		if(enableInput) {
			// Only desiring release after pressed down inside

			if(Input.touches.Length > 0) {
				foreach(Touch t in Input.touches) {
					// A touch must begin after input is enabled before its end closes the
					// tutorial; space or a mouse press closes it at once.
					if(t.phase == TouchPhase.Began) {
						touchBegan = true;	
					} else if(t.phase == TouchPhase.Ended) {
						if(touchBegan) {
							StartCoroutine(Close());
						}
					}
				}
			}
			
			if(Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0)) {
				StartCoroutine(Close());
			}
		}
	}
}
