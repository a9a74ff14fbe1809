/*
 * Persistent music singleton driving one AudioSource. EnterFarmlands, EnterOilfields and EnterMenu
 * choose a track list and stop playback with looping off. Update then plays a random track from
 * the current list whenever nothing is playing, nothing loops and music is not paused. The menu
 * plays one radio noise before switching to the menu list, while EnterTitle loops the title clip
 * so Update stays idle. Pausing remembers whether audio was playing, muting works through volume,
 * and a coroutine can lower the pitch toward zero.
 */
using UnityEngine;
using System.Collections;

public class MusicPlayer : MonoBehaviour {

	public AudioClip titleTrack;
	public AudioClip[] menuTracks;
	
	public AudioClip[] radioNoises;
	private bool playingRadioNoise;
	
	public AudioClip[] farmlandsTracks;
	public AudioClip[] oilfieldsTracks;
	public AudioClip daBeat;
	
	private AudioClip[] tracks;
	
	private static MusicPlayer instance = null;
	private int lastTrack = -1;
	private bool isMusicPaused;
	private bool wasMusicPlayingAtPauseStart;
	private bool wasInit;
	private float volumeDefault = 1;
	private bool isAudioSlowing;
	private float pitchDownSpeed = 0.2f;

    public static MusicPlayer Instance {
        get
        {
            // Uses a scene instance if one exists. Otherwise it loads the prefab from Resources
            // and initializes it at once instead of waiting for Start.
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(MusicPlayer)) as MusicPlayer;
                if (instance == null)
                {
                    GameObject go = (GameObject)Instantiate(Resources.Load("Data/_MusicPlayer"));
                    GeneralUtils.RemoveCloneFromName(go);
                    instance = go.GetComponent<MusicPlayer>();
                    instance.Init();
                }
            }
            return instance;
        }
    }
	
	void Start() {
		Init();
	}
	
	public void Init(){
		// The flag makes the later of the Instance and Start calls do nothing. The volume is
		// captured before the saved mute setting is applied, so UnMuteMusic can restore it.
		if(!wasInit){
			wasInit = true;
			volumeDefault = audio.volume;
			ToggleMusicMute(SaveData.GetIsMusicEnabled());
		}
	}
	
	public void EnterFarmlands()
	{
		audio.Stop();
		audio.loop=false;
		tracks = farmlandsTracks;
	}
	
	public void EnterOilfields()
	{
		audio.Stop();
		audio.loop=false;
		tracks = oilfieldsTracks;
	}
	
	public void EnterMenu() {
		audio.Stop();
		audio.loop=false;
		playingRadioNoise = true;
		tracks = radioNoises;
	}
	
	public void EnterTitle() {
		audio.clip=titleTrack;
		audio.loop=true;
		audio.Play();
	}
	
	void Awake(){
		// The first instance survives scene loads, and any later copy destroys its own GameObject.
		if(instance == null) {
	        instance = this;
			DontDestroyOnLoad(gameObject);
			
		} else if(instance != this) {
			Destroy(gameObject);
			return;
		}
	}
	
	void Update() {
		if(!audio.isPlaying && !audio.loop && !isMusicPaused){
			PlayRandomTrack();
			// Once the single radio noise has started, the list switches to the menu tracks for
			// later picks.
			if(playingRadioNoise){
				playingRadioNoise = false;
				tracks = menuTracks;
			}
		}
	}
	
	private void PlayRandomTrack() {
		int index = Random.Range(0,tracks.Length);
		// Avoids repeating the last track when there is a choice. With 3 tracks and a last index
		// of 2, a roll of 2 becomes 1, and a roll of 1 after a last index of 1 becomes 2. A single
		// track simply repeats.
		if(index==lastTrack && tracks.Length > 1){			
			if(index == tracks.Length-1)
				index--;
			else
				index++;
		}
		
		lastTrack = index;
		
		audio.clip = tracks[index];
		audio.Play();
	}
		
	public void PauseMusic()
	{
		if (!isMusicPaused) { 
			isMusicPaused = true;
			wasMusicPlayingAtPauseStart = audio.isPlaying;
			if (wasMusicPlayingAtPauseStart) {
				audio.Pause();
			}
		}
	}
	
	
	
	public void UnPauseMusic()
	{
		if (isMusicPaused) { 
			isMusicPaused = false;
			if (wasMusicPlayingAtPauseStart) {
				audio.Play();
				wasMusicPlayingAtPauseStart = false;
			}
		}
	}
	
	public void MuteMusic()
	{
		audio.volume=0;
	}
	
	public void UnMuteMusic()
	{
		audio.volume=volumeDefault;
	}
	
	public void ToggleMusicMute(bool isOn)
	{
		if (isOn) {
			UnMuteMusic();
		} else {
			MuteMusic();
		}
	}
	
	public void PlayDaBeat ()
	{
		audio.clip = daBeat;
		if(!isMusicPaused){
			audio.Play();
		}else{
			// While paused, the clip is queued by marking music as playing, so UnPauseMusic starts
			// it.
			wasMusicPlayingAtPauseStart = true;
		}
	}
	
	public void SlowAudio ()
	{
		StartCoroutine(InternalSlowAudio(0));
	}
	
	private IEnumerator InternalSlowAudio(float bottomBounds)
	{
		isAudioSlowing = true;
		float audPitch = 1f;
		float lastRealTime = Time.realtimeSinceStartup;
		float delta = 0;
		while (isAudioSlowing)
		{
		    delta = Time.realtimeSinceStartup - lastRealTime;
	        lastRealTime = Time.realtimeSinceStartup;
			// Real time is used so the slowing is unaffected by Time.timeScale. At 0.2 per second,
			// the pitch reaches 0 after 5 seconds and the loop ends.
			audPitch -= delta*pitchDownSpeed;
			audio.pitch = Mathf.Clamp(audPitch,bottomBounds,1f);
			if(audPitch <= bottomBounds){
				isAudioSlowing = false;
			}else{
				yield return null;
			}
		}
	}
	
	public void ResetAudioPitches()
	{
		audio.pitch = 1;
		// Clearing the flag ends a running slow-down loop at its next step.
		isAudioSlowing = false;
	}
	
	public void PauseMusicThenResume()
	{
		StartCoroutine(InternalPauseMusicThenResume());
	}
	
	private IEnumerator InternalPauseMusicThenResume()
	{
		PauseMusic();
		// Stop rewinds the clip, so resuming after the half-second wait restarts it. If nothing
		// was playing, Update picks a new track once music is unpaused.
		audio.Stop();
		yield return new WaitForSeconds(0.5f);
		UnPauseMusic();
	}
}
