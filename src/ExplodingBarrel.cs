/*
 * Uses the Enemy base behaviour unchanged, set up only through inspector fields.
 */
using UnityEngine;

public class ExplodingBarrel : Enemy {
}
