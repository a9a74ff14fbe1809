/*
 * Turns each fired round into a burst: a coroutine runs shotsPerBurst single shots spaced
 * burstFireRate seconds apart, each spending ammo through base.FireRound and refreshing the
 * secondary ammo display.
 */
using UnityEngine;
using System.Collections;

public class SMG : Weapon {

	public int shotsPerBurst = 3;
	public float burstFireRate = 0.02f;
	
	public override void FireRound() {
		StartCoroutine(Burst());
	}
	
	IEnumerator Burst() {
		int remaining = shotsPerBurst;
		while(remaining > 0) {
            base.FireRound();
            SingleShot();
		
            GameStats.instance.UpdateRemainingSecondaryAmmo(RemainingAmmoCount);
			EnemyManager.instance.playerController.UpdateSecondaryWeaponAmmoBar();
			remaining--;
			yield return new WaitForSeconds(burstFireRate);
		}
	}
	
}
