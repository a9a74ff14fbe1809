using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Asks the app store for the game's current version and tells whether the running build is older.
/// Started by the logo scene; kept across the load into the title screen, which reads the result.
/// </summary>
public class CheckVersionNumber : MonoBehaviour
{
	/// <summary>
	/// The version of this build.
	/// </summary>
	public const string CURRENT_VERSION = "1.0.0";

	/// <summary>
	/// Where the store's current version number is read from, as text; set by the scene. Left empty, no request is made.
	/// </summary>
	public string versionURL = string.Empty;

	public bool IsCheckComplete { get; private set; }
	public bool IsUpdateRequired { get; private set; }

	public event Action OnComplete;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void Check()
	{
		StartCoroutine(CheckInternal());
	}

	IEnumerator CheckInternal()
	{
		if(!string.IsNullOrEmpty(versionURL))
		{
			WWW request = new WWW(versionURL);
			yield return request;

			if(string.IsNullOrEmpty(request.error))
			{
				IsUpdateRequired = IsNewer(request.text.Trim(), CURRENT_VERSION);
			}
			else
			{
				Debug.LogWarning("Version check failed: " + request.error);
			}
		}

		IsCheckComplete = true;
		if(OnComplete != null)
		{
			OnComplete();
		}
	}

	/// <summary>
	/// True when the dotted version storeVersion is above runningVersion; text that is no version never is.
	/// </summary>
	static bool IsNewer(string storeVersion, string runningVersion)
	{
		Version store;
		Version running;
		if(!Version.TryParse(storeVersion, out store) || !Version.TryParse(runningVersion, out running))
		{
			return false;
		}
		return store > running;
	}
}
