using UnityEngine;

public class SawedOff : Weapon  {

	/// <summary>
	/// Holds the inspector damage; damage itself is overwritten on every shot.
	/// </summary>
	[HideInInspector] protected float baseDamage;
	public float minDamage = 0.0f;
	public float falloffAmount = 0.001f;
	public float effectiveRange = 5.0f;

	private void Awake() {
		// Must be captured before any shot changes damage.
		baseDamage = damage;
	}

	public override void FireRound() {
		base.FireRound();

		if(markII) {
            Enemy [] enemies = EnemyManager.instance.GetNextEnemies();
            for (int i = 0; i < enemies.Length; i++) {
                // In the upgraded version, empty lanes fire nothing.
                if(enemies[i] != null) {

                    Vector3 enemyTargetDir = enemies[i].enemyBody.ClosestPointOnBounds(firePos) - firePos;
					ShotgunShot(enemyTargetDir);
                }
            }
		}
		else {
			ShotgunShot(aimPoint - firePos);
		}

	}

	private void ShotgunShot(Vector3 targetDir) {
		if (Physics.Raycast(firePos, targetDir, out raycastHit, maxRange, 
		                    LayerMaskHelper.EverythingBut(new int[] {LayerMask.NameToLayer("Pickup")}))) {

			// Calculate damage first, then hit the object
			CalculateDamage();

            HitObject(raycastHit);
		}
	}

	private void CalculateDamage() {
		// Damage falloff
		float distance = Vector3.Distance(raycastHit.transform.position, muzzleFlash.transform.position);
		
		// Check if the distance is greater than the effective range
		if(distance > effectiveRange) {
			// Reduce the base damage by the difference * the falloff amount
			damage = baseDamage - (distance - effectiveRange) * falloffAmount;
			// If the damage is less than the minimum, set the damage to the min
			if(damage < minDamage) {
				damage = minDamage;
			}
		}
		else {
			// Set the normal damage
			damage = baseDamage;
		}
	}

	public override void ManualUpdate() {
		base.ManualUpdate();
	}
}
