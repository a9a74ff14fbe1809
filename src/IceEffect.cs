/*
 * Shows an ice decal for delay seconds, then hides it and tells its FreezeRay to free one decal
 * slot.
 */
using UnityEngine;
using System.Collections;

public class IceEffect : MonoBehaviour {

	public float delay;
	[HideInInspector] public FreezeRay rayScript;

	public void Go() {
		gameObject.renderer.enabled = true;
		StartCoroutine(HideDestroy(gameObject, delay));
	}

	IEnumerator HideDestroy(GameObject go, float delay) {
		yield return new WaitForSeconds(delay);
		go.renderer.enabled = false;
		rayScript.EffectDestroyed();
	}
}
