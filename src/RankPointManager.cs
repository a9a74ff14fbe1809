using UnityEngine;

/// <summary>
/// Values are static, so every instance and scene shares one copy.
/// </summary>
public class RankPointManager : MonoBehaviour {
	[HideInInspector]
	public static float currentRankMultiplier = 1f; 
	[HideInInspector]
	public static float defaultRankMultiplier = 1f; 
	[HideInInspector]
	public static float boostedRankMultiplier = 4f;

	[HideInInspector]
	public static float rankPointsToNuts = 2f;

	// Use this for initialization
	void Start () 
	{


	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
