/*
 * Scrolls a background material's two textures on x by how far cam moved on x each frame, wrapped
 * to below 1. The y offset comes straight from the player controller's yHeightForSky. OnDestroy
 * puts both texture offsets back to zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkyMover : MonoBehaviour {
	
    Vector3 lastCamPos = Vector3.zero;
    float xDelta;
    float scrollVal;
	public Transform cam;
	float speed = 0.3f;
	
	public Material scrollBG;
	
	public IEnumerator Intro() {

		animation.Play();
		yield return new WaitForSeconds(2);
	}
	
	void OnEnable() {
		lastCamPos = Vector3.zero;
	}
    
    void Update () {
		// Vector3.zero stands for "no previous position", so the first frame after enabling gives
		// a delta of zero.
		if(lastCamPos == Vector3.zero) {
			lastCamPos = cam.position;
		}
		xDelta = cam.position.x - lastCamPos.x;
        lastCamPos = cam.position;
        scrollVal += xDelta * Time.deltaTime * speed;
        // The modulo keeps the scroll value from growing without limit, since the offset only
        // needs the part below 1.
        scrollVal = scrollVal % 1f;
		
		float xVal = Mathf.Clamp(scrollVal, 0f, 1f);
		float yVal = EnemyManager.instance.playerController.yHeightForSky;
		
		Vector2 offset = new Vector2(xVal, yVal);
		
		SetTextureOffsets(offset);
    }
	
	void OnDestroy() {
		SetTextureOffsets(Vector2.zero);
	}
	
	private void SetTextureOffsets(Vector2 offset) {
		scrollBG.mainTextureOffset = offset;
		scrollBG.SetTextureOffset("_Texture2", offset);	
	}
}
