/*
 * Keeps one persistent ad controller that shows interstitial content at three game moments (title
 * screen open, stats screen closed, more games) through lazily created content requesters. Each
 * public show method creates its requester on first call, then sends the request through
 * MakeRequest only while ads are enabled. UpdateDonatedState sets that enabled flag from donation
 * status.
 */
using UnityEngine;

public class AdManager : MonoBehaviour
{
	private PlayHaven.PlayHavenManager playhavenManager;
	
	// for ad request
	private PlayHaven.PlayHavenContentRequester	adRequester;
	// for announcement request
	private PlayHaven.PlayHavenContentRequester	announcementRequester;
	// for more games request
	private PlayHaven.PlayHavenContentRequester	moreGamesRequester;
	
	/// <summary>
	/// Cached singleton, set by the first Awake and, if read before any Awake, by the fallback
	/// search in Instance.
	/// </summary>
	private static AdManager		instance;
	/// <summary>
	/// Seconds passed to MenuButtonManager.DisableInputs when a request is made while the network
	/// is reachable.
	/// </summary>
	private float		inputDelayOnAd = 1.8f;
	
	private bool				bAdsEnabled = true;
	
	public	static	AdManager	Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(AdManager)) as
							AdManager;
			}
			return instance;
		}
	}
	
	/// <summary>
	/// Static, so Load's body runs once per process even if another AdManager is later created.
	/// </summary>
	static bool	Loaded = false;
	
	
	
	void Awake()
	{
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else if (instance != this)
		{
			// A second copy destroys itself and returns early, so it never runs Load or keeps its
			// own requesters.
			Destroy(gameObject);
			return;
		}
		
		
		Load();
	}
	
	
	private void Load()
	{
		if (Loaded) return;
		
		if (playhavenManager == null)
		{
			playhavenManager = GetComponent<PlayHaven.PlayHavenManager>();
		}

		Loaded = true;
	}
	
	public void	UpdateDonatedState()
	{
		bool	bHasDonated = false;
		
		if (IAPManager.Instance)
		{
			bHasDonated |= IAPManager.Instance.GetHasDonated();
		}
		
		// Donation is checked in both the purchase manager (when present) and saved data, so a
		// donation in either one disables ads.
		if (bHasDonated || SaveData.GetHasDonated())
		{
			AdManager.Instance.DisableAds();
		}
		else
		{
			AdManager.Instance.EnableAds();
		}
	}
	
	public void ShowMoreGames()
	{
		if (moreGamesRequester == null)
		{
			// Requesters are added as components on this object and keep their placement, so later
			// calls reuse them.
			moreGamesRequester = gameObject.AddComponent<PlayHaven.PlayHavenContentRequester>();
			moreGamesRequester.placement = "more_games";
		}
		
		if (bAdsEnabled)
		{	
			Debug.Log("#### Ads Enabled: making the request - more_games");
			MakeRequest(moreGamesRequester);
		}
		else
		{
			Debug.Log("#### Ads Disabled - more_games");
		}
	}
	
	public	void	StatsScreenClosed()
	{
		if (adRequester == null)
		{
			adRequester = gameObject.AddComponent<PlayHaven.PlayHavenContentRequester>();
			adRequester.placement = "statsscreenclosed";
		}
		
		if (bAdsEnabled)
		{	
			Debug.Log("#### Ads Enabled: making the request - statsscreenclosed");
			MakeRequest(adRequester);
		}
		else
		{
			Debug.Log("#### Ads Disabled - statsscreenclosed");
		}
	}
	
	
	public	void	TitleScreenOpen()
	{
		if (announcementRequester == null)
		{
			announcementRequester = gameObject.AddComponent<PlayHaven.PlayHavenContentRequester>();
			announcementRequester.placement = "titlescreenopen";
			Debug.Log ("---Created anouncement requester!");
		}
		
		if (bAdsEnabled)
		{	
			Debug.Log("#### Ads Enabled: making the request - titlescreenopen");
			MakeRequest(announcementRequester);
		}
		else
		{
			Debug.Log("#### Ads Disabled - titlescreenopen");
		}
		
		Debug.Log ("--- Requester call complete");
	}
	
	
	void	MakeRequest(PlayHaven.PlayHavenContentRequester requester)
	{
		// Inputs are only blocked when a connection exists, but the request is still sent when
		// offline.
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			MenuButtonManager.DisableInputs(inputDelayOnAd);
		}
		requester.Request();
	}
	
	
	public void DisableAds()
	{
		Debug.Log ("#### Ads are disabled");
		bAdsEnabled = false;
	}
	
	public void EnableAds()
	{
		Debug.Log ("#### Ads are enabled");
		bAdsEnabled = true;
	}
}
