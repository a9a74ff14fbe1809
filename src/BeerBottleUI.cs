/*
 * Shows or hides a bottle renderer and records that state; Awake applies the default of false, so
 * the bottle starts hidden.
 */
using UnityEngine;

public class BeerBottleUI : MonoBehaviour
{
	public Renderer renderer;

	bool isEnabled;
	public bool IsEnabled
	{
		get{ return isEnabled; }
	}

	bool isBreakInProgress = false;

	void Awake()
	{
		State(isEnabled);
	}

	public void State(bool isEnabled)
	{
		if(isBreakInProgress)
		{
			StopCoroutine("BreakBottle");
			isBreakInProgress = false;
		}
		renderer.enabled = isEnabled;
		this.isEnabled = isEnabled;
	}
}
