using UnityEngine;
using System;

/// <summary>
/// One day tile of the daily-reward streak: day label, date, reward and whether it was collected.
/// Only the current, uncollected day can be collected, once its date has come, which raises OnCollected once.
/// </summary>
public class DayEngagementItem : MonoBehaviour
{
	public tk2dTextMesh dayTextMesh;
	public tk2dTextMesh dateTextMesh;
	public tk2dTextMesh rewardValueTextMesh;
	public GameObject softCurrencyIcon;
	public GameObject hardCurrencyIcon;
	public MenuButton collectBtn;
	public tk2dTextMesh collectBtnTextMesh;
	public tk2dTextMesh collectedTextMesh;
	
	public event Action<DayEngagementItem> OnCollected;
	
	private RewardObject rewardsObject;
	private bool isCurrentDay;
	private bool isCollected;
	
	public RewardObject RewardsObject{ get{ return rewardsObject; } }
	
	void OnEnable()
	{
		collectBtn.OnClicked += Collect;
	}
	
	void OnDisable()
	{
		collectBtn.OnClicked -= Collect;
	}
	
	public void Init(string dayLabel, DateTime date, RewardObject reward, bool isCurrentDay, bool isAlreadyCollected)
	{
		rewardsObject = reward;
		// The date counts the development utilities' artificial days as PrimaryMenu does.
		this.isCurrentDay = isCurrentDay && date.Date <= DateTime.Now.Date.AddDays(GlobalStorage.DISPLAY_DEVELOPMENT_UTILS ? SaveData.GetArtificialDate() : 0);
		isCollected = isAlreadyCollected;
		
		dayTextMesh.text = dayLabel;
		dayTextMesh.Commit();
		
		dateTextMesh.text = date.ToString("MMM d").ToUpper();
		dateTextMesh.Commit();
		
		rewardValueTextMesh.text = string.Empty + (int)reward.value;
		rewardValueTextMesh.Commit();
		
		softCurrencyIcon.SetActive(reward.currencyIsSoft);
		hardCurrencyIcon.SetActive(!reward.currencyIsSoft);
		
		collectBtnTextMesh.text = LocalizationManager.GetText("General-CollectBtn").ToUpper();
		collectBtnTextMesh.Commit();
		
		collectedTextMesh.text = LocalizationManager.GetText("General-Collected").ToUpper();
		collectedTextMesh.Commit();
		
		UpdateCollectedState();
	}
	
	/// <summary>
	/// The collect button shows only on the current, uncollected day once its date has come; the collected message on
	/// every collected day.
	/// </summary>
	private void UpdateCollectedState()
	{
		collectBtn.gameObject.SetActive(isCurrentDay && !isCollected);
		collectedTextMesh.gameObject.SetActive(isCollected);
	}
	
	private void Collect()
	{
		if(isCurrentDay && !isCollected)
		{
			isCollected = true;
			UpdateCollectedState();
			
			if(OnCollected != null)
			{
				OnCollected(this);
			}
		}
	}
}
