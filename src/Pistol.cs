/*
 * Fires a standard round and resolves it as one single shot.
 */
using UnityEngine;

public class Pistol : Weapon {

	public override void FireRound() {

		base.FireRound();

		SingleShot();
	}

}
