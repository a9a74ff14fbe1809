/*
 * Starts the analytics session, sets the player id, then logs the launch.
 */
using UnityEngine;

public class LocalyticsTitleScene : MonoBehaviour
{
	private const string appID = "YOUR_LOCALYTICS_APP_ID";
	
	void Start()
	{
		LocalyticsManager.StartLocalytics(appID);
		LocalyticsManager.SetPlayerID();
		LocalyticsManager.LaunchedApplication();
	}
}
