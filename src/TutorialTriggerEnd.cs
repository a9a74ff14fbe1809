/*
 * Marks the gameplay tutorial complete in save data as soon as this object awakes, so placing it
 * in a scene is enough.
 */
using UnityEngine;

public class TutorialTriggerEnd : MonoBehaviour {
	
	public void Awake() {
		
		SaveData.SetGameplayTutorialComplete();

	}
}
