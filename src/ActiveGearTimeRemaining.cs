using UnityEngine;
using System;

/// <summary>
/// Countdown label of the rented gear: while a gear item is set it shows the leading text and the
/// time left, and raises OnGearTimeExpired once when the rental runs out.
/// </summary>
public class ActiveGearTimeRemaining : MonoBehaviour
{
	/// <summary>
	/// Shown and hidden with the gear; keep it on a child so this component still counts down
	/// while the label is hidden.
	/// </summary>
	public tk2dTextMesh timeRemainingTextMesh;
	
	public event Action<InventoryItem> OnGearTimeExpired;
	
	private InventoryItem activeGear;
	
	/// <summary>
	/// Null until SetLeadingText is called; then the localized rental label is used.
	/// </summary>
	private string leadingText;
	private string displayedText;
	
	void Update()
	{
		if(activeGear != null)
		{
			TimeSpan timeRemaining = activeGear.GetTimeRemainingBeforeExpiring();
			
			if(timeRemaining <= TimeSpan.Zero)
			{
				// The gear is cleared before listeners are told, so the event is raised only once.
				InventoryItem expiredGear = activeGear;
				SetActiveGear(null);
				
				if(OnGearTimeExpired != null)
				{
					OnGearTimeExpired(expiredGear);
				}
			}
			else
			{
				UpdateText(timeRemaining);
			}
		}
	}
	
	/// <summary>
	/// Shows the countdown of the given gear; null hides it.
	/// </summary>
	public void SetActiveGear(InventoryItem gear)
	{
		activeGear = gear;
		displayedText = null;
		
		if(activeGear != null)
		{
			UpdateText(activeGear.GetTimeRemainingBeforeExpiring());
		}
		
		timeRemainingTextMesh.gameObject.SetActive(activeGear != null);
	}
	
	public void HideIfActive()
	{
		if(activeGear != null)
		{
			timeRemainingTextMesh.gameObject.SetActive(false);
		}
	}
	
	public void ShowIfActive()
	{
		if(activeGear != null)
		{
			timeRemainingTextMesh.gameObject.SetActive(true);
		}
	}
	
	public void SetLeadingText(string text)
	{
		leadingText = text;
		displayedText = null;
		
		if(activeGear != null)
		{
			UpdateText(activeGear.GetTimeRemainingBeforeExpiring());
		}
	}
	
	/// <summary>
	/// Hours include whole days, so 1 day 3 hours 20 minutes reads 27 hrs 20 mins; the text mesh
	/// is committed only when the text changes.
	/// </summary>
	private void UpdateText(TimeSpan timeRemaining)
	{
		if(timeRemaining < TimeSpan.Zero)
		{
			timeRemaining = TimeSpan.Zero;
		}
		
		int hours = (int)timeRemaining.TotalHours;
		int minutes = timeRemaining.Minutes;
		
		string key;
		if(hours == 1)
		{
			key = (minutes == 1) ? "General-TimeHrMin" : "General-TimeHrMins";
		}
		else
		{
			key = (minutes == 1) ? "General-TimeHrsMin" : "General-TimeHrsMins";
		}
		
		string leading = leadingText;
		if(leading == null)
		{
			leading = LocalizationManager.GetText("Gear-GearRentalTimeRemaining").ToUpper() + ": ";
		}
		
		string text = leading + LocalizationManager.GetText(key).Replace("[0]", string.Empty + hours).Replace("[1]", string.Empty + minutes).ToUpper();
		
		if(text != displayedText)
		{
			displayedText = text;
			timeRemainingTextMesh.text = text;
			timeRemainingTextMesh.Commit();
		}
	}
}
