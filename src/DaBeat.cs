/*
 * Runs a timed powerup. Activate starts the music and the boombox, and Update kills all enemies
 * right away and then every 2 s. At 10 s it does a last pulse and deactivates.
 */
using UnityEngine;

public class DaBeat : MonoBehaviour {
	
	public GameObject boomboxObj;
	public ParticleSystem pulseEffect;
	public EnemyManager enemyManager;
	
	float duration = 10;
	float deactivateTime = 0;
	
	float pulseInterval = 2;
	float nextPulseTime;

    public void Activate() {
        gameObject.SetActive(true);
		MusicPlayer.Instance.PlayDaBeat();
		deactivateTime = Time.time + duration;
		// Set to now so that the first Update pulses at once.
		nextPulseTime = Time.time;
		
		boomboxObj.SetActive(true);
    }
	
	public void Pulse() {
		enemyManager.KillAllEnemies();
		pulseEffect.Play();
	}
	
	void Update () {
		if(Time.time >= deactivateTime) {
			Pulse();
			Deactivate();
    	} else if(Time.time >= nextPulseTime) {
			Pulse();
			nextPulseTime = Time.time + pulseInterval;
		}
     }
	
	public void Deactivate() {
		boomboxObj.SetActive( false );
		gameObject.SetActive(false );
	}
}
