/*
 * Passes a press to the UI controller, which opens the pause menu.
 */
using UnityEngine;

public class PauseButton : MonoBehaviour {

	public UIController uiController;
	
	public void Activate() {
		uiController.StartPauseMenu();
	}
	
}
