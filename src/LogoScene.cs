/*
 * Plays the startup logo sequence as a coroutine. It shows the first set of logo renderers and
 * runs the version check one frame later. After 5 seconds it swaps to the owl logo, turns on
 * particles and starts LatePop. Particles stop 1.5 seconds later, and TitleScreen loads after a
 * further 1.5 seconds.
 */
using System.Collections;
using UnityEngine;

public class LogoScene : MonoBehaviour
{
	public Renderer logoPlaneMiladex;
	public Renderer logoPlaneMiladex2;
	public Renderer FullMiladexLogoBlocker;
	public Renderer MiladexTextBlocker;
	public Renderer logoPlaneOwl;
	
	public AudioSource audioSrc;
	public AudioClip popSound;
	
	public ParticleEmitter emitter;
	public CheckVersionNumber checkVersionNumberLogic;
	
	private bool isAudioPlayable = true;	// This theoretically could be used by the settings menu

	IEnumerator Start()
	{
		logoPlaneMiladex.enabled = true;
		logoPlaneMiladex2.enabled = true;
		this.FullMiladexLogoBlocker.enabled = true;
		this.MiladexTextBlocker.enabled = true;
		this.logoPlaneOwl.enabled = false;

		yield return null;

		// The version check runs one frame after the first logos are set visible.
		this.checkVersionNumberLogic.Check();
		
		yield return new WaitForSeconds(5.0f);
		
		this.logoPlaneMiladex.enabled = false;
		this.logoPlaneMiladex2.enabled = false;
		this.FullMiladexLogoBlocker.enabled = false;
		this.MiladexTextBlocker.enabled = false;
		
		// Volume is set to full before LatePop plays the pops through this source.
		this.audioSrc.volume = 1;
		this.emitter.emit = true;
		this.logoPlaneOwl.enabled = true;
		
		StartCoroutine(LatePop());
		
		yield return new WaitForSeconds(1.5f);
		
		this.emitter.emit = false;
		
		yield return new WaitForSeconds(1.5f);
		Application.LoadLevel("TitleScreen");
	}
	
	/// <summary>
	/// Plays the same clip three times, at 0.2, 1.0 and 1.15 seconds after starting, with pitch
	/// rising 1, 1.2, 1.5; each Play restarts the clip on the one source.
	/// </summary>
	IEnumerator LatePop()
	{
		audioSrc.clip = popSound;
		
		yield return new WaitForSeconds(0.2f);
		audioSrc.pitch = 1;
		if(isAudioPlayable)
		{
			audioSrc.Play();
		}
		
		yield return new WaitForSeconds(0.8f);
		audioSrc.pitch = 1.2f;
		if(isAudioPlayable)
		{
			audioSrc.Play();
		}
		
		yield return new WaitForSeconds(0.15f);
		audioSrc.pitch = 1.5f;
		if(isAudioPlayable)
		{
			audioSrc.Play();
		}
	}
}
