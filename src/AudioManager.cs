/*
 * Keeps a persistent singleton pool of AudioSource children and hands them out for playback.
 * Sources below nextIndex are reserved by callers through the manual fetch and release pair. The
 * automatic Play and PlayRandom paths borrow any idle source at or beyond nextIndex without
 * reserving it. masterAudioSourceList holds every source ever created, and the pause, unpause and
 * mute toggle all walk over it. When no idle source is found the pool grows by one, and nothing
 * here removes sources.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class AudioManager : MonoBehaviour {

	/// <summary>
	/// Every source ever created, in creation order; never reordered.
	/// </summary>
	List<AudioSource> masterAudioSourceList;
	/// <summary>
	/// Same sources as the master list, but reordered so that slots 0 to nextIndex-1 hold manually
	/// reserved sources.
	/// </summary>
	List<AudioSource> audioSourcePool;
	List<AudioSource> pausedAudioSources;

	int initalAudioSourcesCount = 18;
	/// <summary>
	/// Boundary between reserved slots (below) and slots that can still be handed out (at or
	/// above).
	/// </summary>
	public int nextIndex;

	/// <summary>
	/// Never assigned in this class, so ducking sets the volume to 0.
	/// </summary>
	float duckLowVol;
	float duckHighVol = .8f;

	static AudioManager instance;
	bool isAudioPaused;
	bool isAudioPlayable;
	public bool IsAudioPlayable{get{return isAudioPlayable;}}
	
	/// <summary>
	/// Returns the scene's existing AudioManager, or creates one on a new GameObject so callers
	/// never get null.
	/// </summary>
	public static AudioManager Instance {
		get {
			if (instance == null) {
				// try to find in scene first for level based AudioManager
				instance = FindObjectOfType(typeof(AudioManager)) as AudioManager;
				
				if (instance == null) {
					// spawn AudioManager
					instance = new GameObject("_AudioManager").AddComponent<AudioManager>();
				}
			}
			
			return instance;
		}
	}

	/// <summary>
	/// The first manager to wake becomes the instance and survives scene loads. Any later duplicate
	/// destroys itself before building a second pool.
	/// </summary>
	void Awake() {
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(gameObject);	
		} else if (instance != this) {
			Destroy(gameObject);
			// no more need to execute the rest of the code
			return;
		}
		Setup();
	}

	void Setup() {
		masterAudioSourceList = new List<AudioSource>();
		audioSourcePool = new List<AudioSource>();
		for(int i=0;i<initalAudioSourcesCount;++i){
			GenerateAdditionalAudioSource();
		}   

		// The starting mute state comes from saved settings; it only gates playback through the
		// automatic Play path and unpausing.
		isAudioPlayable = SaveData.GetIsSoundFxEnabled();
	} 

	/// <summary>
	/// Scans from nextIndex for the first idle source but does not advance nextIndex. Two calls
	/// before either source starts playing can therefore return the same source.
	/// </summary>
	AudioSource GetAvailableAudioSourceAuto() {
		for (int i=nextIndex; i<audioSourcePool.Count; ++i){

			if(!audioSourcePool[i].isPlaying) {
				return audioSourcePool[i];
			}			
		}
		Debug.LogWarning("Not enough audio sources pooled in AudioManager - CurrentIndex:" + nextIndex);
		return GenerateAdditionalAudioSource();
	}

	/// <summary>
	/// Swaps the first idle source into slot nextIndex and advances nextIndex, so the source stays
	/// reserved even while silent. The clip is set up but not played.
	/// </summary>
	public AudioSource FetchAvailableAudioSourceManual(AudioClip clip, float volume, float pitch, bool loop)
	{
		AudioSource src = null;
		for (int i=nextIndex; i<audioSourcePool.Count; ++i){
			
			if(!audioSourcePool[i].isPlaying) {
				//switch this audio source with the next AudioSource
				
				//only need to swap if it is not the current
				if(i!=nextIndex){
					src = audioSourcePool[i];
					audioSourcePool[i] = audioSourcePool[nextIndex];
					audioSourcePool[nextIndex] = src;
				}
				else{
					src = audioSourcePool[i];
				}
				
				nextIndex++;
				SetupAudioSource(src, clip, volume, pitch, loop);
				return src;
			}			
		}

		Debug.LogWarning("Not enough audio sources pooled in AudioManager");
		//none available so we need to make a new one
		src = GenerateAdditionalAudioSource();
		
		//swap this AudioSource with the new one created (at the back of the list)
		audioSourcePool[audioSourcePool.Count-1] = audioSourcePool[nextIndex];
		audioSourcePool[nextIndex] = src;
		nextIndex++;
		SetupAudioSource(src, clip, volume, pitch, loop);
		return src;
	}

	public AudioSource FetchAvailableAudioSourceManual()
	{
		return FetchAvailableAudioSourceManual(null, 1f, 1f, false);
	}
	public AudioSource FetchAvailableAudioSourceManual(AudioClip clip)
	{
		return FetchAvailableAudioSourceManual(clip, 1f, 1f, false);
	}
	public AudioSource FetchAvailableAudioSourceManual(AudioClip clip, bool loop)
	{
		return FetchAvailableAudioSourceManual(clip, 1f, 1f, loop);
	}
	public AudioSource FetchAvailableAudioSourceManual(AudioClip clip, float volume)
	{
		return FetchAvailableAudioSourceManual(clip, volume, 1f, false);
	}
	public AudioSource FetchAvailableAudioSourceManual(AudioClip clip, float volume, float pitch)
	{
		return FetchAvailableAudioSourceManual(clip, volume, pitch, false);
	}

	public void ReleaseAudioSourceManual(AudioSource audioSrc)
	{
		if (audioSrc == null)
		{
			Debug.LogError("Releasing audioSrc that is null");
			return;
		}
		// Moves the boundary back one and puts the released source in that slot, so it is in the
		// scanned range again.
		--nextIndex;
		audioSourcePool[nextIndex] = audioSrc;

	}

	AudioSource GenerateAdditionalAudioSource() {
		AudioSource src = CreateAudioSource();
		masterAudioSourceList.Add(src);
		audioSourcePool.Add(src);
		return src;	
	}

	public void DuckVolume(bool duck, AudioSource src) {
		if (duck) {
			// duck true drops the volume to duckLowVol; false restores a fixed 0.8, not the
			// source's earlier volume.
			src.volume = duckLowVol;
		} else {
			src.volume = duckHighVol;
		}
	}

	void OnDestroy() {
		if (instance == this) {
			instance = null;
		}
	}

	AudioSource CreateAudioSource() {
		GameObject go = new GameObject("audioSrc");
		DontDestroyOnLoad(go);
		AudioSource src = go.AddComponent<AudioSource>();
		src.playOnAwake = false;
		src.loop = false;
		// Parented under the manager so the source lives and dies with it.
		src.transform.parent = transform;
		return src;
	}

	void SetupAudioSource(AudioSource audioSrc, AudioClip clip, float volume, float pitch, bool loop)
	{
		audioSrc.clip = clip;
		audioSrc.loop = loop;
		audioSrc.volume = volume;
		audioSrc.pitch = pitch;
	}

	AudioSource PlayAutoInternal (AudioClip clip, float volume, float pitch, bool loop) {		
		AudioSource src = GetAvailableAudioSourceAuto();
		SetupAudioSource(src, clip, volume, pitch, loop);

		// When sound is disabled the source is still configured and returned, just not started.
		if(isAudioPlayable){
			src.Play();
		}
		return src;
	}

	public void Play(AudioClip clip, float volume, float pitch, bool loop)
	{
		PlayAutoInternal(clip, volume, pitch, loop);
	}
	public void Play(AudioClip clip)
	{
		PlayAutoInternal(clip, 1f, 1f, false);
	}
	public void Play(AudioClip clip, bool loop)
	{
		PlayAutoInternal(clip, 1f, 1f, loop);
	}
	public void Play(AudioClip clip, float volume)
	{
		PlayAutoInternal(clip, volume, 1f, false);
	}
	public void Play(AudioClip clip, float volume, float pitch)
	{
		PlayAutoInternal(clip, volume, pitch, false);
	}

	public void PlayRandom(AudioClip[] arr){
		// Random.Range with ints excludes the upper bound, so any index from 0 to Length-1 can be
		// picked; an empty array fails on the index.
		AudioClip clip = arr[Random.Range(0, arr.Length)];
		PlayAutoInternal(clip, 1f, 1f, false);
	}
	public void PlayRandom(AudioClip[] arr, bool loop){
		AudioClip clip = arr[Random.Range(0, arr.Length)];
		PlayAutoInternal(clip, 1f, 1f, loop);
	}
	public void PlayRandom(AudioClip[] arr, float volume)
	{
		AudioClip clip = arr[Random.Range(0, arr.Length)];
		PlayAutoInternal(clip, volume, 1f, false);
	}
	public void PlayRandom(AudioClip[] arr, float volume, float pitch)
	{
		AudioClip clip = arr[Random.Range(0, arr.Length)];
		PlayAutoInternal(clip, volume, pitch, false);
	}
	
	/// <summary>
	/// Must be run as a coroutine. It lowers the volume by 4 per second, so a source at volume 1
	/// stops after about 0.25 s.
	/// </summary>
	public IEnumerator Fade(AudioSource src) {
		while (true) {
			src.volume -= Time.deltaTime * 4;
			if (src.volume <= 0) {
				src.volume = 0f;
				src.Stop();
				break;
			}
			yield return null;
		}
	}

	public void PauseAllSounds()
	{
		// The flag keeps a second pause from adding the same sources to the list twice.
		if(!isAudioPaused){
			isAudioPaused = true;
			if(pausedAudioSources == null)
			{
				pausedAudioSources = new List<AudioSource>();
			}
			foreach(AudioSource audioSrc in masterAudioSourceList){
				if(audioSrc.isPlaying){
					pausedAudioSources.Add (audioSrc);
					audioSrc.Pause();
				}
			}
		}
	}

	public void UnPauseAllSounds()
	{
		if(isAudioPaused){
			isAudioPaused = false;
			// If sound was disabled meanwhile, the paused sources are not resumed, but the list is
			// still cleared.
			if(isAudioPlayable){
				foreach(AudioSource audioSrc in pausedAudioSources){
					audioSrc.Play();
				}

			}
			pausedAudioSources.Clear();
		}
	}

	public void ToggleIsAudioPlayable(bool isPlayable)
	{	
		isAudioPlayable = isPlayable;
		
		// Disabling stops every playing source. Re-enabling restarts nothing; only later plays are
		// heard.
		if(!isAudioPlayable)
		{
			foreach(AudioSource audioSrc in masterAudioSourceList)
			{
				if(audioSrc.isPlaying)
				{
					audioSrc.Stop();
				}
			}
		}
	}


}
