/*
 * A nut pickup whose value and material are chosen on each enable from NutsManager.areDiamonds.
 * External code can call MagneticFixedUpdate to pull it toward PlayerController.playerPos, but
 * only while its main renderer is visible.
 */
using UnityEngine;

public class Nuts : MonoBehaviour {
	
	public bool shouldRotate = true;

	private const float DEFAULT_ATTRACT_GAIN = -5f;
	
	public Material diamondMat;
	public Material regularMat;

	public Renderer[] childNuts;
	
	[HideInInspector]
	public int amount;
	
	public int regularAmount = 5;
	public int diamondAmount;
	
	public float attractSpeed;
	
	private float curAttractSpeed;

	public Renderer mainRenderer;

	private float attractGain = DEFAULT_ATTRACT_GAIN;

	private void OnEnable() {
		if (NutsManager.areDiamonds) {
			ChangeType(diamondAmount, diamondMat);
		} else {
			ChangeType(regularAmount, regularMat);
		}
		curAttractSpeed = attractSpeed;
		// The attraction speed and gain are reset here, so a reused nut starts its pull slowly
		// again.
		attractGain = DEFAULT_ATTRACT_GAIN;
	}
	
	private void Attracted() {
		rigidbody.MovePosition(rigidbody.position + Vector3.Normalize(PlayerController.playerPos - transform.position) * curAttractSpeed * Time.fixedDeltaTime);
		// The gain starts at -5 and rises 16 per second. Clamped at 0, it adds nothing for about
		// 0.31 seconds (5/16), after which the speed grows faster and faster.
		curAttractSpeed += Mathf.Clamp(attractGain, 0f, int.MaxValue) * Time.deltaTime;
		attractGain += Time.deltaTime * 16f;
	}
	
	private void ChangeType(int val, Material mat) {
		amount = val;
		
		// Without child renderers the nut's own renderer gets the material. Otherwise only the
		// children change.
		if(childNuts.Length == 0) {
			renderer.material = mat;
		}
		else {
			for(int i = 0; i < childNuts.Length;i++){
				childNuts[i].material = mat;
			}
		}
	}

	public void MagneticFixedUpdate() {
		if(mainRenderer.isVisible) {
			Attracted();
		}
	}
}
