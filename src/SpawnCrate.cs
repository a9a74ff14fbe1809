/*
 * Drops a weapon crate 9 units along x and 5 units above the avatar into the latest level chunk,
 * and marks it as a purchased drop for the player controller.
 */
using UnityEngine;

public class SpawnCrate : MonoBehaviour {

	public Transform avatar;
	public PlayerController playerController;
	public LevelBuilder levelBuilder;

	string cratePrefabName = "WeaponCrate";
	
	public void Activate() {
		enabled = true;
		DropCrate();
	}
	
	public void DropCrate() {
		Vector3 cratePosition = avatar.position + new Vector3(9f, 5f, 0f);
		Vector3 crateRotation = new Vector3(270f, 180f, 0);
		GameObject crate = levelBuilder.ManuallyAddDynamicObjectToRecentChunk(cratePrefabName, cratePosition, crateRotation, Vector3.one);
		crate.GetComponent<WeaponCrate>().MarkAsCrateDrop(playerController);
	}
}
