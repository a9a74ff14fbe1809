using UnityEngine;

/// <summary>
/// Keeps a second particle system playing and stopping in step with the one on this object.
/// </summary>
public class ExtraParticles : MonoBehaviour {
	public ParticleSystem secondarySystem;
	[HideInInspector] public ParticleSystem primarySystem;

	// Use this for initialization
	void Start () {
		primarySystem = gameObject.GetComponent<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update () {
		// Checked every frame, so the secondary follows the primary within one frame.
		if(primarySystem.isPlaying && !secondarySystem.isPlaying) {
			secondarySystem.Play();
		} else if(!primarySystem.isPlaying && secondarySystem.isPlaying) {
			secondarySystem.Stop();
		}
	}
}
