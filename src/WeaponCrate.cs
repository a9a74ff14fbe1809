/*
 * A secondary-weapon crate. Activate opens it: time slows, manual updates pause, and a
 * question-mark icon spins its texture offset for 0.35 real seconds. The icon then shows a
 * randomly chosen unlocked weapon and slides to the secondary fire button. Deactivate then
 * restores time, equips that weapon and uses up one of a consumable item. A crate marked as a drop
 * first drifts toward the player in LateUpdate. Init resets it for reuse. The display's shared
 * material is edited and restored in OnDestroy.
 */
using UnityEngine;

public class WeaponCrate : MonoBehaviour {
	
	public float lerpDuration = 1f;
	private float spinDuration = 0.35f;

	public Vector2 spinRate = new Vector2(1f, 0f);
	
	public GameObject destroyedCrate;
	public ParticleSystem pickupParticles;
	
	public GameObject display;
	public Texture2D questionMarkTexture;
	
	private float lerpProgress;
	
	private Vector3 lerpFrom;
	private Vector3 lerpTo;

	private Vector3 initialDisplayLocalPos;

	private Material displayMat;
	private Vector2 defaultUVOffset;

	private Vector2 uvOffset = Vector2.zero;

	private Texture2D weaponTex;

	private int toSelect;

	private bool isCrateDrop;

	private float deactivateTime;

	private PlayerController controller;

	public Collider physicsCollider;
	private bool activated;
	
	private bool isInit = true;

	private float timeSinceCrateDrop;

	private void Start() {
		// This is a shared material, so its texture and offset change for every renderer using it,
		// which is why OnDestroy puts it back.
		displayMat = display.renderer.sharedMaterial;

		displayMat.SetTexture("_MainTex", questionMarkTexture);
		defaultUVOffset = displayMat.GetTextureOffset("_MainTex");

		uvOffset = Vector2.zero;

		display.SetActive(false);
		destroyedCrate.SetActive(false);

		// Start runs once per object, so the rate is scaled by 50 only once. The default (1, 0)
		// becomes 50 UV units per second along x.
		spinRate *= 50f;

		initialDisplayLocalPos = display.transform.localPosition;
	}

	public void Init() {
		physicsCollider.enabled = true;
		gameObject.GetComponent<BoxCollider>().enabled = true;
		renderer.enabled = true;

		display.SetActive(false);
		destroyedCrate.SetActive(false);

		lerpProgress = 0f;
		isCrateDrop = false;
		activated = false;
		rigidbody.isKinematic = false;
		
		// While isInit is false, LateUpdate does nothing. Deactivate clears it, and only Init sets
		// it again.
		isInit = true;
	}

	public void MarkAsCrateDrop(PlayerController controller_) {
		controller = controller_;
		isCrateDrop = true;
		physicsCollider.enabled = false;

		// A dropped crate is moved by LateUpdate rather than physics, so its body is made
		// kinematic and its solid collider is turned off.
		rigidbody.isKinematic = true;

		timeSinceCrateDrop = 0f;
	}

	public void Activate(PlayerController controller_) {
		activated = true;

		pickupParticles.gameObject.SetActive(true);
		// Real time is used, so the spin lasts 0.35 seconds even under the slowed time scale set
		// below.
		deactivateTime = Time.realtimeSinceStartup + spinDuration;

		physicsCollider.enabled = false;
		rigidbody.isKinematic = true;

		controller = controller_;

		// With no unlocked weapons the crate hides before entering crate time, so time scale and
		// manual updates stay as they were.
		if(WeaponManager.Instance.NumOfUnlockedSecondaryWeapons == 0) {
			Debug.LogWarning("no weapons purchased, crate vanishing");
			gameObject.SetActive(false);
			return;
		}

		lerpTo = controller.secondaryFireButton.position;

		// The display's world position goes through the follow camera to screen space, then
		// through the UI camera back to world space at the button's depth. This starts the icon at
		// the crate's on-screen spot.
		Vector3 startingLoc = controller.followCam.WorldToScreenPoint(display.transform.position);

		lerpFrom = controller.uiCamera.ScreenToWorldPoint(startingLoc);
		lerpFrom.z = lerpTo.z;

		display.transform.position = lerpFrom;

		if(controller.CurrSecondary != null) {
			controller.CurrSecondary.PutAway();
		}

		pickupParticles.Play();

		renderer.enabled = false;

		if(!isCrateDrop) {
			destroyedCrate.SetActive(true);
		}

		AudioManager.Instance.PlayRandom(SoundsGeneral.Instance.openCrate);

		EnterCrateTime();
		
		display.SetActive(true);
		uvOffset = Vector2.zero;

		gameObject.GetComponent<BoxCollider>().enabled = false;
		
		// The integer Random.Range excludes the maximum, so with 3 unlocked weapons the pick is 0,
		// 1 or 2.
		toSelect = Random.Range(0, WeaponManager.Instance.NumOfUnlockedSecondaryWeapons);
		
		// Select the empty button
		UIController.instance.ActivateEmptyButton();
	}

	private void LerpIcon() {
		// After the spin the offset is non-zero, so the first call reveals the weapon.
		// LandOnWeapon zeroes the offset, so later calls move on to the slide.
		if(uvOffset != Vector2.zero) {
			LandOnWeapon();
		}
		else if(lerpProgress >= 1f) {
			Deactivate();
		}
		else {
			display.transform.position = Vector3.Lerp(lerpFrom, lerpTo, lerpProgress);
			
			// With lerpDuration 1 the slide takes about a second. Progress can pass 1 on the last
			// step, and the next call then deactivates.
			lerpProgress += Time.deltaTime * (1f / lerpDuration);
		}
	}

	private void LandOnWeapon() {

		AudioManager.Instance.Play(SoundsGeneral.Instance.revealWeapon);
		
		weaponTex = WeaponManager.Instance.GetUnlockedSecondaryWeapon(toSelect).weaponGraphic;
		displayMat.SetTexture("_MainTex", weaponTex);
		uvOffset = Vector2.zero;
		displayMat.SetTextureOffset("_MainTex", uvOffset);
	}
	
	private void Deactivate() {
		pickupParticles.gameObject.SetActive(false);
		ExitCrateTime();
		
		// toSelect is the index chosen in Activate, so the equipped weapon matches the revealed
		// graphic.
		controller.SwitchToSecondaryWeapon(toSelect);
		display.transform.localPosition = initialDisplayLocalPos;
		displayMat.SetTexture("_MainTex", questionMarkTexture);
		display.SetActive(false);
		
		activated = false;
		
		isInit = false;
		
		DeactivateSecondaryWeaponIfQuantityZero();
	}
	
	private void DeactivateSecondaryWeaponIfQuantityZero() {
		Debug.Log("InvItemType was "+WeaponManager.Instance.GetUnlockedSecondaryWeapon(toSelect).InvItemType);
		InventoryItem item = GlobalStorage.Instance.InventoryMaster.GetItemByType(WeaponManager.Instance.GetUnlockedSecondaryWeapon(toSelect).InvItemType);
		// Only consumable items lose a unit. When the quantity reaches 0 or less, the weapon is
		// locked by the item type's name.
		if (item.CanConsume)
		{
			
			item.Earn(-1);
			Debug.Log ("Quantity is now "+item.Quantity);
			if (item.Quantity <= 0)
			{
				WeaponManager.Instance.LockSecondaryWeapon(item.Type.ToString());
			}		
		} else {
			Debug.Log("Item isn't consumable, won't decrement");
		}		
	}
	
	public void EnterCrateTime() {
		// This pairs with ExitCrateTime: Activate enters crate time and Deactivate leaves it,
		// restoring manual updates and the regular time scale.
		PrimaryController.playAllManualUpdates = false;
		TimeManager.SetSlowGamePlayTimeScale();
	}

	public void ExitCrateTime() {
		PrimaryController.playAllManualUpdates = true;
		TimeManager.SetRegularTimeScale();
	}
	
	private void LateUpdate() {
		if(isInit) {
			if(activated) {
				if(Time.realtimeSinceStartup > deactivateTime) {
					LerpIcon();
				}
				else {
					displayMat.SetTextureOffset("_MainTex", uvOffset);
					uvOffset += (spinRate * Time.deltaTime);
				}
			}
			else if(isCrateDrop) {
				// t is elapsed/18, so each frame moves a growing share of the remaining distance.
				// At 0.9 seconds it covers 5%, and by 18 seconds the crate reaches the controller.
				transform.position = Vector3.Slerp(transform.position, controller.transform.position, timeSinceCrateDrop / 18f);
				timeSinceCrateDrop += Time.deltaTime;
			}
		}
	}
	
	private void OnDestroy() {
		// Prevent console errors when the scene is unloaded
		if(display != null) {
			display.renderer.sharedMaterial.SetTexture("_MainTex", null);
		
			display.renderer.sharedMaterial.SetTextureOffset("_MainTex", defaultUVOffset);
		}
		else {
			Debug.LogWarning("Problem resetting material back to normal! WTF YO!");
		}
	}
}
