/*
 * Pairs a PlayerCharacter attachment type with a texture for that item.
 */
using UnityEngine;

public class Gear : MonoBehaviour {
	public PlayerCharacter.AttachTypes type;
	public Texture2D gearTex;
}
