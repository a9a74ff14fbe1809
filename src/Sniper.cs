/*
 * Fires a standard round, then hits targets through HitAllInRange with true.
 */
using UnityEngine;

public class Sniper : Weapon {

	public override void FireRound() {
		
		base.FireRound();

        HitAllInRange(true);
	}
}
