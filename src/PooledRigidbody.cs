/*
 * Keeps the rigidbody kinematic while the object is inactive. On each enable it turns physics back
 * on with zero linear and angular velocity, so a reused object starts at rest.
 */
using UnityEngine;

public class PooledRigidbody : MonoBehaviour {

	private void Awake() {
		rigidbody.isKinematic = true;
	}

	private void OnEnable() {
		rigidbody.isKinematic = false;
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
	}

	private void OnDisable() {
		rigidbody.isKinematic = true;
	}
}
