/*
 * Pops up a "+N" nuts label, scales it in, flies it to the nut HUD, then credits the nuts to
 * GameStats and hides itself. SetBonusNuts starts each run. If an earlier run is still tweening,
 * it is cut short and its amount is credited at once, so no award is lost.
 */
using UnityEngine;
using System.Collections;

public class BonusNutsUI : MonoBehaviour {

	public tk2dTextMesh bonusNutsTextMesh;
	public Transform nutHUDPosition;
	
	private int counter = 0;
	private int prevNutAmount = 0;
	private float speed = 0.5f;
	
	private Vector3 startPos;
	
	private bool currentlyTweening = false;
	
	void Awake() { 
		gameObject.SetActive(false);
		startPos = transform.position;
	}
	
	public void Init() {
		gameObject.SetActive(false);
		currentlyTweening = false;
		prevNutAmount = 0;
		counter = 0;
	}
	
	public void SetBonusNuts(int nutAmount) {
		gameObject.SetActive(true);
		if(currentlyTweening) {
			StopAllCoroutines();
			Go.killAllTweensWithTarget(this.transform);
			GameStats.instance.AddNuts(prevNutAmount);
			currentlyTweening = false;
		}
		prevNutAmount = nutAmount;
		StartCoroutine(SetBonusNutsInternal(nutAmount));
	}
	
	IEnumerator SetBonusNutsInternal(int nutAmount) {
		gameObject.SetActive(true);
        transform.position = startPos;
        transform.localScale = Vector3.zero;
        bonusNutsTextMesh.text = "+" + nutAmount;
        bonusNutsTextMesh.Commit();
		currentlyTweening = true;
		Go.to(transform, speed, new TweenConfig().scale(1f, false).setEaseType(EaseType.BackInOut ));
		// Waits 1.25 s (0.5 × 2.5), which covers the 0.5 s scale-in plus a pause before the label
		// flies.
		yield return new WaitForSeconds(speed * 2.5f);
        Vector3 nutHudPos = nutHUDPosition.position;
        // The target sits one unit further along z than the HUD icon.
        nutHudPos.z++;
        
		Go.to(transform, speed, new TweenConfig().position(nutHudPos, false).setEaseType(EaseType.QuadOut));
		Go.to(transform, speed, new TweenConfig().scale(0.3f, false));
		
		yield return new WaitForSeconds(speed);
        GameStats.instance.AddNuts(nutAmount);	
		counter++;
		
		gameObject.SetActive(false);

		currentlyTweening = false;
	}
}
