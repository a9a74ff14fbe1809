// Stand-in for the local-notification plug-in (NotificationPlugin). Plain: the notification it would schedule is
// logged ("Notification: ...") and kept in NotificationPlugin.calls; nothing reaches the device.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Schedules local notifications on the device. Plain: logged and kept only.</summary>
public static class NotificationPlugin
{
	/// <summary>Every line this stand-in logged, oldest first.</summary>
	public static readonly List<string> calls = new List<string>();

	/// <summary>Would show the message on the device in that many hours. Plain: logged.</summary>
	public static void ScheduleNotification(int hours, string message)
	{
		string line = "Notification: ScheduleNotification in " + hours + " hours: " + message;
		calls.Add(line);
		Debug.Log(line);
	}
}
