/*
 * Keeps a group of nut objects ready for reuse. Awake records each nut's starting local position,
 * so nuts must be assigned before it runs. On disable every nut is reactivated.
 */
using UnityEngine;

public class MultiNutManager : MonoBehaviour {

	public Nuts[] nuts;
	
	public Vector3[] localPositions;
	
	private void Awake() {
		localPositions = new Vector3[nuts.Length];
		
		for(int i = 0; i < nuts.Length; i++) {
			localPositions[i] = nuts[i].transform.localPosition;
		}
	}
	
	private void OnDisable() {
		// Nuts can move toward the player when magnetic, so in that mode each nut is also put back
		// at its recorded position.
		if(NutsManager.areMagnetic) {
			for(int i = 0; i < nuts.Length; i++) {
				Nuts nut = nuts[i];
				nut.transform.localPosition = localPositions[i];
				nut.gameObject.SetActive(true);
			}
		}
		else {
			foreach(Nuts nut in nuts) {
				nut.gameObject.SetActive(true);
			}
		}
	}
}
