/*
 * Shows one native iOS alert at a time and handles its answer: ShowAlertOfType sets
 * alertBeingShown and stores alertType before calling the native side, and the native callbacks
 * AlertViewCanceled and DidDismissWithButtonIndex clear the flag so another alert can be shown.
 * The rating alert's answer updates the saved countdown.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class iPhoneUtilities : MonoBehaviour {
	public bool alertBeingShown = false;
	
	[DllImport ("__Internal")]
	private static extern void ext_ShowAlert(string type);
	
	public void ShowAlertOfType(string type) {
		 if (alertBeingShown) {
			Debug.Log("An alert is already in progress.");
			return;
		}
        // On other platforms nothing is shown and the flag stays false, so later calls are not
        // blocked.
        if (Platforms.IsiOS)
        {
			alertBeingShown = true;
        	alertType = type;
        	ext_ShowAlert(type);        	
		}
    }
	
	[DllImport ("__Internal")]
	private static extern void ext_LaunchGameCenter();
	
	public string alertType = "";
   
	
	private static iPhoneUtilities singleton;
	public static iPhoneUtilities Singleton
	{
		get
		{
			if(singleton == null){
				singleton = FindObjectOfType(typeof(iPhoneUtilities)) as iPhoneUtilities;
			
				if(singleton == null){
					singleton = new GameObject("iPhoneUtilities").AddComponent<iPhoneUtilities>();
				}
			}
			
			return singleton;
		}
	}
	
	/// <summary>
	/// The first instance survives scene loads, and any later copy destroys its own GameObject, so
	/// Singleton keeps returning the first.
	/// </summary>
	void Awake(){
		
		if(singleton == null){
			singleton = this;
			DontDestroyOnLoad(gameObject);
		}
		else if(singleton != this){
			Destroy(gameObject);
			return;
		}
	}
	
	// "messageFromObject" is given from the sendmessage in our native OBJ-C script.
	// ("SendMessage(@"iPhoneUtilities", @"AlertViewCanceled", @"%i", tag );")
	public void AlertViewCanceled(string message)
	{
		alertBeingShown = false;
	}
	
	// "message" is given from the sendmessage in our native OBJ-C script.
	public void DidDismissWithButtonIndex(string message)
	{
		// A non-numeric message makes int.Parse throw, so the flag reset at the end is not
		// reached.
		int buttonIndex = int.Parse(message);
		
		// index 0 is NEVER
		if( alertType == "rate" ) {
			if( buttonIndex == 1 ) {
				// "Rate now" button.
				GeneralUtils.OpenStoreURL();
				
				SaveData.SetNumOfTimesUntilShowRating(int.MaxValue);
				
			}
			else if( buttonIndex == 2 ) {
				// "Later" button.
				// reset counter
				SaveData.SetNumOfTimesUntilShowRating( GeneralUtils.numTimesUntilShowRating );
			}
			else if( buttonIndex == 0 ) {
				// "Never" button
				SaveData.SetNumOfTimesUntilShowRating(int.MaxValue);
			}
			else {
				Debug.Log("Unknown index: "+buttonIndex+" for alert type: "+alertType);
			}
		}
		
		alertBeingShown = false;
	}
}
