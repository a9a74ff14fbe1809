/*
 * Runs the daily-reward page. When the page opens, it builds one item per day from the saved
 * streak, marking earlier days as collected and the next day as current. Collecting a reward
 * credits soft or hard currency, advances the saved streak, schedules a reminder 24 hours ahead
 * and moves the menu to the next page. The collection handlers are attached in OnEnable and
 * removed in OnDisable.
 */
using UnityEngine;
using System;

public class EngagementScreen : MenuPage {
	
	public const int TIME_IN_HOURS_TO_NEXT_LOCAL_NOTIFICATION = 24;
	
	public DayEngagementItem[] days;
	
	public override float OpenPage () 
	{
		
		Init();
		return base.OpenPage();
	}
	
	void OnEnable()
	{
		foreach(DayEngagementItem dayItem in days)
		{
			dayItem.OnCollected += CollectionComplete;
		}
	}
	
	void OnDisable()
	{
		foreach(DayEngagementItem dayItem in days)
		{
			dayItem.OnCollected -= CollectionComplete;
		}
	}
	
	private void CollectionComplete(DayEngagementItem dayItem)
	{
		if(dayItem.RewardsObject.currencyIsSoft)
		{	
			PlayerStats.Instance.IncTotalNuts((int)dayItem.RewardsObject.value, true);
		}
		else
		{
			PlayerStats.Instance.IncTotalHardCurrency((int)dayItem.RewardsObject.value, true);
		}
		
		SaveData.IncNumOfDaysInARowDailyRewardsStreak();
		
		SetupLocalNotifications();
		
		GoToNextPage();
	}
	
	public static void SetupLocalNotifications()
	{
		NotificationPlugin.ScheduleNotification(TIME_IN_HOURS_TO_NEXT_LOCAL_NOTIFICATION, LocalizationManager.GetText("General-LocalNotificationMessage"));
	}
	
	public void Init()
	{
		string dayText = LocalizationManager.GetText("General-Day").ToUpper();
		
		// The streak counts completed days, so the current day is one past it. For example, a
		// streak of 2 makes day 3 current and days 1 and 2 collected.
		int currentDayIndex = SaveData.GetNumOfDaysInARowDailyRewardsStreak()+1;
		
		// Once the streak passes the last item, the streak and its start date are reset so that
		// day 1 is current again.
		if(currentDayIndex > days.Length) // reset if you go over
		{
			currentDayIndex = 1;
			
			Debug.LogError("OVER LENGTH DAYS");
			
			if(GlobalStorage.DISPLAY_DEVELOPMENT_UTILS)
			{
			    SaveData.SetArtificialDate(0);
			}
			
			SaveData.SetNumOfDaysInARowDailyRewardsStreak(0);
			SaveData.SetTimeStartDailyRewardsStreak(DateTime.Now);
		}
		
		DateTime baseDate = SaveData.GetTimeStartDailyRewardsStreak().Date;
		
		string dayLabel = string.Empty;
		
		RewardObject[] rewards = GlobalStorage.Instance.GeneralData.dailyRewards;
		
		for(int i=0; i< days.Length; i++)
		{
			dayLabel = dayText + " " + (i+1);
			
			bool isAlreadyCollected = false;
			
			if(i < currentDayIndex-1)
			{
				isAlreadyCollected = true; 
			}
			
			// Each item's date is the streak start plus its index. rewards is indexed by day, so
			// it needs at least as many entries as days.
			days[i].Init(dayLabel, baseDate.AddDays(i), rewards[i], i == currentDayIndex-1, isAlreadyCollected);
		}
	}
	
	void Start()
	{
		
	}
	
}
