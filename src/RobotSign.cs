/*
 * Spins a sign two full turns the first time the player enters its trigger after Init, and
 * switches the music to the oilfields or farmlands as Init chose.
 */
using UnityEngine;

public class RobotSign : MonoBehaviour {
	
	private bool hasSpun;
	public Transform sign;
	private Quaternion signLocalRot;
	
	private bool isNextPieceOilfields;

	void Awake () {
		// Stores the resting rotation so Init can reset the sign for reuse.
		signLocalRot = sign.localRotation;
	}
	
	public void Init (bool transitionToOilfields) {
		isNextPieceOilfields = transitionToOilfields;
		hasSpun = false;
		sign.localRotation = signLocalRot;
	}
	
	public void OnTriggerEnter(Collider c){
		if(c.gameObject.layer == LayerMask.NameToLayer("Player")){
			Spin();
		}
	}
	
	private void Spin()
	{
		if(isNextPieceOilfields) {
			MusicPlayer.Instance.EnterOilfields();
		} else {
			MusicPlayer.Instance.EnterFarmlands();
		}
		// The music switch happens on every player entry, but the spin happens only once per Init.
		if (!hasSpun) {
			// A relative tween of -720 degrees about y over 1 second, easing out.
			Go.to(sign, 1f, new TweenConfig().localRotation(new Vector3(0, -720, 0), true).setEaseType(EaseType.QuartOut));
			hasSpun = true;
		}
	}
}
