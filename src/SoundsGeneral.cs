/*
 * Holds sound clips set in the inspector, some as arrays and some as single clips, and exposes
 * them through the static Instance.
 */
using UnityEngine;

public class SoundsGeneral : MonoBehaviour {

	public static SoundsGeneral Instance;
	
	public AudioClip[] jumping;
	public AudioClip[] landing;
	public AudioClip[] footsteps;
	public AudioClip laneChange;
	public AudioClip[] singleNut;
	public AudioClip[] multiNut;
	public AudioClip[] switchWeapon;
	public AudioClip[] robotDeath;
	public AudioClip[] openCrate;
	public AudioClip[] explosion;
	public AudioClip revealWeapon;
	public AudioClip levelUp;
	public AudioClip playerHurt;
	public AudioClip playerDeath;
	public AudioClip groundPoundExplosion;
	public AudioClip barrelExplode;
	public AudioClip introTruckDrive;
	public AudioClip introGlassSmash;
	public AudioClip outOfAmmo;
	public AudioClip laserbotFire;
	
	void Awake() {
		// Only the first instance to wake claims Instance. Later instances keep their own clips
		// but never become Instance, and nothing here clears the field.
		if(Instance == null) {
			Instance = this;
		}
	}
}
