/*
 * Jitters the object around its starting position, moving it toward a random point within
 * shakeIntensity each shaking frame.
 */
using UnityEngine;

public class ShakeyRVCam : MonoBehaviour {
	
	Vector3 initialPos;
	public float shakeIntensity = 2f;
	public float smoothFactor = 1f;
	bool shakeNextFrame = true;
	
	// Use this for initialization
	void Start () {
		initialPos = transform.position;
	}
	
	void Update () {
		if(shakeNextFrame) {
			Shake();
		}
		// The integer Random.Range returns 0 to 5, so about one frame in six skips the next shake.
		shakeNextFrame = Random.Range(0, 6) != 1;
	}
	void Shake() {
		Vector2 randomShakePos = Random.insideUnitCircle;
		transform.position = Vector3.Lerp(transform.position, initialPos + new Vector3(randomShakePos.x, randomShakePos.y, 0f) * shakeIntensity, smoothFactor);
	}
}
