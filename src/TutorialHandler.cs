using UnityEngine;

public class TutorialHandler : MonoBehaviour {

	public GameObject[] tutorialGOs;
    public GameObject animatedFinger;

	int numOfTaps = 0;
	
	void Update () {
		
		//let's listen for a quick tap, then a double tap
		//on device
		if(Input.GetKeyDown(KeyCode.Space))
		{
			EndTutorial();
		}
		
		if( Input.touchCount > 0) {
			
			// Because of the breaks, only the first touch that began or ended is looked at each
			// frame.
			foreach(Touch touch in Input.touches) {
				if(touch.phase == TouchPhase.Began) {
					numOfTaps++;
					break;
				} else if(touch.phase == TouchPhase.Ended) {
					// Taps add up across frames and are only reset in EndTutorial; any touch
					// lifting after two began-touches ends the tutorial.
					if(numOfTaps >= 2) {
						//rockon, let's unpause the game and remove the tutorial messages
						EndTutorial();
					}
					break;
				}
			}
		}
	}
	
	void EndTutorial() {
		numOfTaps = 0;
		HideTutorial();
		PrimaryController.playAllManualUpdates = true;
		// Input stays locked until fingers lift, so the ending tap does not reach gameplay.
		InputManager.SetLockUntilFingerUpOrNoFingers();
		this.enabled = false;
	}
	
	public void HideTutorial() {
        foreach (GameObject go in tutorialGOs) {
            if (go != null)
            {
                go.renderer.enabled = false;
            }
        }
        animatedFinger.animation.Stop();
	}
}
