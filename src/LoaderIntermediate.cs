/*
 * Reads the target scene name from GlobalStorage, unloads unused assets, waits one frame, then
 * loads that scene in place of the current one.
 */
using UnityEngine;
using System.Collections;

public class LoaderIntermediate : MonoBehaviour
{
	IEnumerator Start() 
	{
		string loadSceneName = GlobalStorage.Instance.LoaderIntermediateSceneName;
		
		Resources.UnloadUnusedAssets();
		
		yield return null;
		Application.LoadLevel(loadSceneName);
	}
}
