/*
 * Waits 0.1 seconds, then starts loading TitleScreen asynchronously.
 */
using UnityEngine;
using System.Collections;

public class LoadingScreen : MonoBehaviour
{
	IEnumerator Start()
	{
		yield return new WaitForSeconds(0.1f);
		Application.LoadLevelAsync("TitleScreen");
	}
}
