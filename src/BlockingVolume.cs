/*
 * Hides this object's renderer on Awake, so the object stays in the scene but is not drawn.
 */
using UnityEngine;

public class BlockingVolume : MonoBehaviour {

	void Awake () {
		renderer.enabled = false;
	}
}
