/*
 * Exposes a public array of Enemy components, set in the inspector or by other code.
 */
using UnityEngine;

public class EnemyContainer : MonoBehaviour {
	public Enemy[] enemies;
}
