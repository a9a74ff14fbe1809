/*
 * Animates a level progress bar by easing a shared material's _Progress value toward a target
 * every frame, and plays GoKit tween pulses on two UI transforms. SetBarPercent sets the target
 * and gives the chain-kill text a quick grow pulse for a gain or a shrink pulse for a loss. Update
 * then closes the gap gradually. LevelUp plays a longer sequence that dips and then lifts both
 * transforms, restarting cleanly if one is already playing. Awake must record the starting local
 * positions before the first LevelUp, because ResetValues restores them.
 */
using UnityEngine;
using System.Collections;

public class LevelBarFanfare : MonoBehaviour 
{
	public Transform chainKillText;
	public Transform lvlContainer;
	public Material customProgressBarMat;
	public Transform levelBarContents;
		
	private float currentPercent = 0f;
	private float targetPercent;
	private bool loss;
	private bool isLevelingUp;
	
	private Vector3 chainKillStartingPos;
	private Vector3 lvlContainerStartingPos;
	
	private void Awake()
	{
		lvlContainerStartingPos = lvlContainer.localPosition;
		chainKillStartingPos = chainKillText.localPosition;
	}
	
	public void LevelUp()
	{
		// The sequence moves the transforms by relative offsets, so an interrupted run would leave
		// them displaced; stopping it by name and restoring the recorded pose prevents the offsets
		// from accumulating.
		if(isLevelingUp)
		{
			StopCoroutine("LevelUpCo");
			ResetValues();
		}
		
		StartCoroutine("LevelUpCo");	
	}
	
	void ResetValues()
	{
		lvlContainer.localPosition = lvlContainerStartingPos;
		lvlContainer.localScale = Vector3.one;
		chainKillText.localScale = Vector3.one;
		chainKillText.localPosition = chainKillStartingPos;
	}
	
	/// <summary>
	/// Waits total 0.3 + 0.2 + 0.3 + 0.52 = 1.32 s. The last 0.5 s tweens start at 0.8 s and end at
	/// 1.3 s, so isLevelingUp clears only after they finish. Each pair of relative moves, -0.05 and
	/// then +0.05, returns a transform to its start.
	/// </summary>
	IEnumerator LevelUpCo()
	{
		isLevelingUp = true;
		
		Go.to(lvlContainer,0.1f,new TweenConfig().localPosition(new Vector3(0,-0.05f,0),true).setEaseType(EaseType.QuadOut));
		Go.to(chainKillText,0.3f,new TweenConfig().scale(1.5f,false).setEaseType(EaseType.QuadOut));	
		Go.to(chainKillText,0.1f,new TweenConfig().localPosition(new Vector3(0,-0.05f,0),true).setEaseType(EaseType.QuadOut));
		yield return new WaitForSeconds(0.3f);
		Go.to(chainKillText,0.5f,new TweenConfig().scale(1f,false).setEaseType(EaseType.BackIn));
		Go.to(chainKillText,0.5f,new TweenConfig().localPosition(new Vector3(0,0.05f,0),true).setEaseType(EaseType.BackIn));
		yield return new WaitForSeconds(0.2f);
		Go.to(lvlContainer,0.3f,new TweenConfig().scale(1.5f,false).setEaseType(EaseType.QuadOut));
		yield return new WaitForSeconds(0.3f);
		Go.to(lvlContainer,0.5f,new TweenConfig().scale(1f,false).setEaseType(EaseType.BackIn));
		Go.to(lvlContainer,0.5f,new TweenConfig().localPosition(new Vector3(0,0.05f,0),true).setEaseType(EaseType.BackIn));
		yield return new WaitForSeconds(0.52f);
		
		isLevelingUp = false;
	}
	
	/// <summary>
	/// Fill value the bar restarts from when it wraps after a level-up, and the value written back
	/// on destroy.
	/// </summary>
	private float startPercentVal = 0.296f;
	
	public void SetBarPercent(float percent, bool decrease)
	{
		targetPercent = percent;
		loss =	decrease;
		StartCoroutine(TinyScale(loss));
	}
	
	/// <summary>
	/// Sets the fill with no easing; currentPercent and targetPercent are updated too so Update
	/// neither animates from the old value nor eases back to the old target.
	/// </summary>
	public void ManualSetBarPercent(float percent)
	{
		customProgressBarMat.SetFloat("_Progress",percent);
		currentPercent = percent;
		targetPercent = percent;
	}
	
	IEnumerator TinyScale(bool loss)
	{
		if(!loss)
		{
			Go.to( chainKillText, 0.2f, new TweenConfig().scale(1.15f,false).setEaseType(EaseType.QuadOut));	
			yield return new WaitForSeconds(0.3f);
			Go.to( chainKillText, 0.3f, new TweenConfig().scale(1f,false).setEaseType(EaseType.BackIn));	
		}
		else
		{
			Go.to( chainKillText, 0.2f, new TweenConfig().scale(0.85f,false).setEaseType(EaseType.QuadOut));	
			yield return new WaitForSeconds(0.3f);
			Go.to( chainKillText, 0.3f, new TweenConfig().scale(1f,false).setEaseType(EaseType.BackIn));				
		}
	}
	
	void Update()
	{
		// A target below the current fill during a gain means the bar has passed a level. The fill
		// restarts at startPercentVal and climbs to the new target; for example, current 0.9 with
		// target 0.4 becomes 0.296, which then rises to 0.4.
		if(targetPercent < currentPercent &&  !loss)
		{
			currentPercent = startPercentVal;
			SetBarPercent(targetPercent,false);
		}
		
		// The blend factor depends on frame time: at 60 fps it is 8/60 ≈ 0.133, so each frame
		// covers about 13% of the remaining gap.
		currentPercent = Mathf.Lerp(currentPercent,targetPercent,8f * Time.deltaTime);

		customProgressBarMat.SetFloat("_Progress",currentPercent);
	}
	
	void OnDestroy()
	{
		// The material is shared, so its fill is reset here instead of being left at the last
		// value.
		customProgressBarMat.SetFloat("_Progress",startPercentVal);
	}
}
