/*
 * Shows a camera-facing ammo bar, scaling the hider to cover the spent fraction and hiding the bar
 * below 2%; Init must run before Update, which needs the camera.
 */
using UnityEngine;

public class AmmoBar : MonoBehaviour {
	public Transform hider;
	private Transform mainCamera;
	private float lastAmmoPercent;
	private AudioSource src;

	public void Init(Camera cam) {
		gameObject.SetActive(false);
		SetAmmo(0f, false);
		mainCamera = cam.transform;
	}

	public void SetAmmo(float percent, bool doAudio) {
		if (percent > 0f && !gameObject.activeSelf) {
			gameObject.SetActive(true);
		}
		
		// Percent 0.25 gives hider x-scale 0.75, covering the spent three quarters.
		hider.localScale = new Vector3(Mathf.Abs(percent - 1f), 1f, 1f);
		
		if (percent < 0.02f) {
			gameObject.SetActive(false);
			// Sounds only when the value changed, so repeated empty updates stay silent.
			if (doAudio && lastAmmoPercent != percent) {
				AudioManager.Instance.Play(SoundsGeneral.Instance.outOfAmmo);
			}
		}
		lastAmmoPercent = percent;
	}

	public void SetAmmo(float percent) {
		SetAmmo(percent, true);
	}

	private void Update() {
		transform.LookAt(mainCamera);
		transform.localRotation = Quaternion.Euler(transform.eulerAngles.x, 90f, 0f);
	}
}
