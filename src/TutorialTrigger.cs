/*
 * Spawns a tutorial prefab in front of the UI camera when Activate is called, then disables this
 * trigger. Start reads UIController.instance, so that instance must exist by then. z is forced to
 * 1 so the spawn depth is fixed.
 */
using UnityEngine;

public class TutorialTrigger : MonoBehaviour {
	public GameObject tutorial;
	
	private Vector3 spawnPos;
	
	private void Start() {
		spawnPos = UIController.instance.uiCamera.transform.position;
		spawnPos.z = 1f;
	}
	
	public void Activate() {
		Instantiate(tutorial, spawnPos, Quaternion.identity);
		
		gameObject.SetActive(false);
	}
}
