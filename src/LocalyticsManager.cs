/*
 * Static wrapper that tags analytics events through the Android bridge. LaunchedApplication reads
 * referral parameters from the Java main activity and picks referred or unreferred launch events.
 * It adds first-launch events only when LaunchedAppFirstTime was called earlier in the process.
 * The other public methods map game actions to fixed event names and forward through three private
 * senders.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocalyticsManager : MonoBehaviour
{
	/// <summary>
	/// Static and never reset, so once set it stays true for the rest of the process.
	/// </summary>
	private static bool mFirstLaunchEver = false;
	
	public static void StartLocalytics(string appId)
	{
		LocalyticsAndroid.startSession(appId);
	}
	
	private static void InitializeReferralDictionary(Dictionary<string, string> dict)
	{
		AndroidJavaClass mainClass = null;
		AndroidJavaObject mainInstance = null;
		
		// get the main activity class and the instance of the main activity class
		mainClass = new AndroidJavaClass("com.demiurge.analytics.MainActivity");
		mainInstance = mainClass.CallStatic<AndroidJavaObject>("instance");
		
		// get the number of params
		int numParams = mainInstance.Call<int>("getNumReferralParams");
		
		if (numParams > 0)
		{
			for (int i = 0; i < numParams; i++)
			{
				// get the key
				string key = mainInstance.Call<string>("getReferralParamKey", i);
				
				// get the value
				string value = mainInstance.Call<string>("getReferralParamValue", key);
				
				// add the key value pair to the dictionary
				dict.Add(key, value);
			}
		}
	}
	
	public	static	void	LaunchedApplication()
	{
		// dictionary to hold our referrral params
		Dictionary<string, string> dict = new Dictionary<string, string>();
		
		// read any referral params and add them to our dictionary
		InitializeReferralDictionary(dict);
		
		// An empty dictionary means no referral data, so the unattributed event names are sent
		// instead.
		if (dict.Count == 0)
		{
			SendEvent("Launched App Unreferred");
			if (mFirstLaunchEver)
			{
				SendEvent("First Launch Unreferred");
			}
		}
		else
		{
			SendEventWithAttributes("Launched App", dict);
			if (mFirstLaunchEver)
			{
				SendEventWithAttributes("First Launch", dict);
			}
		}
		
	}
	
	public	static	void	LaunchedAppFirstTime()
	{
		mFirstLaunchEver = true;
	} 
	
	public	static	void	SetPlayerID()
	{
		// Uses the device's unique identifier as the customer id.
		LocalyticsAndroid.setCustomerData("customer_id", SystemInfo.deviceUniqueIdentifier);
	}
	
	public	static	void	OpenedPowerupMenu()
	{
		SendEvent("Opened Powerup Menu");
	}
	
	public	static	void	OpenedStorePageEvent(Dictionary<string, string> dict)
	{
		SendEventWithAttributes("Opened Store Page", dict);	
	}
	
	public	static	void	PurchasedItemEvent(Dictionary<string, string> dict)
	{
		SendEventWithAttributes("Purchased Item", dict);
	}
	
	public	static	void	RobotKillChallengeEvent(Dictionary<string, string> dict)
	{
		SendEventWithAttributes("Kill Challenge Complete", dict);
	}
	
	public	static	void	RealMoneyPurchase(string packName, Dictionary<string, string> dict, long customerValueIncrease)
	{
		// The pack name is appended to the event name, so "Gold" yields the event "Purchased
		// Gold".
		SendEventWithAttributesAndValueIncrease("Purchased " + packName, dict, customerValueIncrease);
	}
	
	public	static	void	FailedToPurchaseItemEvent(Dictionary<string, string> dict)
	{
		SendEventWithAttributes("Failed To Purchase Item", dict);
	}
	
	public	static	void	OutingStartedEvent()
	{
		SendEvent("Outing Started");
	}
	
	public	static	void	OutingCompleteEvent(Dictionary<string, string> dict)
	{
		SendEventWithAttributes("Outing Complete", dict);
	}
	
	private	static	void	SendEventWithAttributesAndValueIncrease(string eventName, Dictionary<string, string> dict, long valueIncrease)
	{
		LocalyticsAndroid.tagEventWithAttributesAndValueIncrease(eventName, dict, valueIncrease);
	}
	
	private	static	void	SendEventWithAttributes(string eventName, Dictionary<string, string> dict)
	{
		LocalyticsAndroid.tagEventWithAttributes(eventName, dict);
	}
	
	private	static	void	SendEvent(string eventName)
	{
		LocalyticsAndroid.tagEvent(eventName);
	}
	
}
