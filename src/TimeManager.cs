/*
 * Static helpers that set the global time scale. Most of them also set fixedDeltaTime to 0.02 ×
 * scale, which keeps physics at 50 steps per real second. UnPauseTime restores the scale saved by
 * the last PauseTime, so pause and unpause calls must come in pairs.
 */
using UnityEngine;

public class TimeManager : MonoBehaviour
{
	public const float REGULAR_TIME_SCALE = 1f;
	
	public const float SLOW_GAME_PLAY_TIME_SCALE = 0.02f;
	public const float FAST_TIME_SCALE = 2f;
	public const float FAST_MENU_TIME_SCALE = 15f;
	
	private const float FIXED_DELTA_TIME_SCALE_MULTIPLIER = 0.02f;
	
	static float prevTimeScale = 0;
	
	public static float DeltaTimeIgnoringFixedTime()
	{
		if(Time.timeScale == 0)
			return 0;
		// Undoes the scaling: at scale 2, a deltaTime of 0.033 gives 0.0167 real seconds.
		return Time.deltaTime / Time.timeScale;
	}
	public static float ConvertTimeToTimeIgnoringTimeScale(float t)
	{
		if(Time.timeScale == 0)
			return 0;
		return t * Time.timeScale;
	}	
	
	public static void SetRegularTimeScale()
	{
		SetSpecificTimeScale(REGULAR_TIME_SCALE);
	}
	
	public static bool IsFastMenuTimeScale
	{
		get
		{
			return Mathf.Approximately(Time.timeScale, FAST_MENU_TIME_SCALE);
		}
	}
	
	public static void SetSlowGamePlayTimeScale()
	{
		SetSpecificTimeScale(SLOW_GAME_PLAY_TIME_SCALE);
	}
	
	public static void SetFastMenuTimeScale()
	{
		// Sets only timeScale; fixedDeltaTime keeps its last value.
		Time.timeScale = FAST_MENU_TIME_SCALE;
	}
	
	public static void SetSpecificTimeScale(float newTimeScale)
	{
		Time.timeScale = newTimeScale;
		// At the 0.02 slow-motion scale this gives 0.0004, so fixed steps still come 50 times per
		// real second.
		Time.fixedDeltaTime = FIXED_DELTA_TIME_SCALE_MULTIPLIER * Time.timeScale;
	}
	
	public static void PauseTime()
	{
		prevTimeScale = Time.timeScale;
		SetSpecificTimeScale(0f);
	}
	
	public static void UnPauseTime()
	{
		SetSpecificTimeScale(prevTimeScale);
	}
	
	public static void SetDebugSpeed()
	{
		if(Mathf.Approximately(Time.timeScale, FAST_TIME_SCALE))
			SetSpecificTimeScale(REGULAR_TIME_SCALE);
		else
			SetSpecificTimeScale(FAST_TIME_SCALE);
	}
	
}
