/*
 * PlayParticles starts every particle system in the array at the same time.
 */
using UnityEngine;

public class ShurikenCluster : MonoBehaviour {
	
	public ParticleSystem[] particleSystems;
	public void PlayParticles() {
		for(int i = 0; i < particleSystems.Length; i++) {
			particleSystems[i].Play();
		}
	}
}
