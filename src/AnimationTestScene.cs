/*
 * Lets a tester preview the character animations. Awake sets a playback speed for each named clip.
 * OnGUI draws a column of buttons that switch to each clip.
 */
using UnityEngine;

public class AnimationTestScene : MonoBehaviour
{
	private const	string	ANIMATION_JUMP = "jump_midair";
	private const	string	ANIMATION_SLIDESTART = "slide_entry";
	private const	string	ANIMATION_RUN = "walk";
	private const	string	ANIMATION_RUN_TWO_HANDED = "walk_shotgun";
	private const	string	ANIMATION_SLIDELOOP = "slide_loop";
	private const	string	ANIMATION_GROUNDPOUND = "groundpound";
	private const	string	ANIMATION_TUMBLE = "tumble";

	const	float		JUMP_SPEED = 0.8f;
	const	float		SLIDESTART_SPEED = 1.0f;
	const	float		RUN_SPEED = 1.0f;
	const	float		SLIDELOOP_SPEED = 1.0f;
	const	float		GROUNDPOUND_SPEED = 1.5f;
	const	float		TUMBLE_SPEED = .3f;

	/// <summary>
	/// Must be assigned and hold states with all seven clip names. Otherwise the indexer in Awake
	/// returns null and setting speed throws.
	/// </summary>
	public	Animation anim;
	
	
	void Awake()
	{
		// setup animation speeds
		anim[ANIMATION_JUMP].speed = JUMP_SPEED;
		anim[ANIMATION_SLIDESTART].speed = SLIDESTART_SPEED;
		anim[ANIMATION_RUN].speed = RUN_SPEED;
		// Both walk variants share RUN_SPEED so switching weapons keeps the same stride rate.
		anim[ANIMATION_RUN_TWO_HANDED].speed = RUN_SPEED;
		anim[ANIMATION_SLIDELOOP].speed = SLIDELOOP_SPEED;
		anim[ANIMATION_GROUNDPOUND].speed = GROUNDPOUND_SPEED;
		// At 0.3 a one-second tumble clip takes about 3.3 seconds to finish.
		anim[ANIMATION_TUMBLE].speed = TUMBLE_SPEED;
	}
	
	void	OnGUI()
	{
		// buttons to trigger different animations
		if (GUI.Button(new Rect(Screen.width - 120, 10, 90, 50), "Walk"))
		{
			anim.CrossFade(ANIMATION_RUN);
		}
		
		if (GUI.Button(new Rect(Screen.width - 120, 60, 90, 50), "Walk_shotgun"))
		{
			anim.CrossFade(ANIMATION_RUN_TWO_HANDED);
		}
		
		if (GUI.Button(new Rect(Screen.width - 120, 110, 90, 50), "Jump"))
		{
			anim.CrossFade(ANIMATION_JUMP);
		}

		if (GUI.Button(new Rect(Screen.width - 120, 160, 90, 50), "Slide Loop"))
		{
			anim.CrossFade(ANIMATION_SLIDELOOP);
		}

		if (GUI.Button(new Rect(Screen.width - 120, 210, 90, 50), "Slide Start"))
		{
			anim.CrossFade(ANIMATION_SLIDESTART);
		}
		
		if (GUI.Button(new Rect(Screen.width - 120, 270, 90, 50), "Groundpound"))
		{
			anim.CrossFade(ANIMATION_GROUNDPOUND);
		}

		if (GUI.Button(new Rect(Screen.width - 120, 330, 90, 50), "Tumble"))
		{
			// Play switches instantly with no blend, unlike the CrossFade used by the other
			// buttons.
			anim.Play(ANIMATION_TUMBLE);
		}
	}
}
