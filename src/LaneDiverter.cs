/*
 * Tags an object with a lane diversion direction: up, down or random. Random is the default.
 */
using UnityEngine;

public class LaneDiverter : MonoBehaviour {

	public enum DivertTypes { UP, DOWN, RANDOM }

	public DivertTypes divertType = DivertTypes.RANDOM;
}
