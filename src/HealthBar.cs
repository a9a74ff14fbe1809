/*
 * Scales this object along x to show health, and keeps it hidden until the first SetHealth call.
 * The bar's full length is maxHealth / 2.2, so an enemy with 11 max health gets a full scale of 5
 * and at 40% a scale of 2. Init must run first to set maxHealth.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour {
	
	private int maxHealth;
	private float defaultLengthHealth = 2.2f;

	public void Init(int maxHealth) {

		this.maxHealth = maxHealth;

		gameObject.SetActive(false);
		ManualSetScale(1f);
	}

	private float GetScaleBasedOnPercentAndMaxHealth(float percent) {
		// maxHealth is divided by a float here, so the division does not round down.
		return (percent * (maxHealth / defaultLengthHealth));
	}

	public void SetHealth(float percent) {
		if(!gameObject.activeSelf) {
			gameObject.SetActive(true);
		}
		ManualSetScale(percent);
	}
	
	private void ManualSetScale(float percent) {
		transform.localScale = new Vector3(GetScaleBasedOnPercentAndMaxHealth(percent), 1.1f, 1f);
	}
}
