// Stand-in for the Localytics analytics plug-in (Android wrapper): LocalyticsAndroid. Plain: each call is logged
// ("Localytics: ...") with its event name and attributes and kept in LocalyticsAndroid.calls; nothing is sent.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>Analytics calls. Plain: logged and kept, never sent.</summary>
public static class LocalyticsAndroid
{
	/// <summary>Every line this stand-in logged, oldest first.</summary>
	public static readonly List<string> calls = new List<string>();

	public static void startSession(string appKey)
	{
		Log("startSession " + appKey);
	}

	public static void endSession()
	{
		Log("endSession");
	}

	public static void setCustomerData(string key, string value)
	{
		Log("setCustomerData " + key + " " + value);
	}

	public static void tagEvent(string eventName)
	{
		Log("tagEvent " + eventName);
	}

	public static void tagEventWithAttributes(string eventName, Dictionary<string, string> attributes)
	{
		Log("tagEventWithAttributes " + eventName + " " + Format(attributes));
	}

	public static void tagEventWithAttributesAndValueIncrease(string eventName, Dictionary<string, string> attributes, long valueIncrease)
	{
		Log("tagEventWithAttributesAndValueIncrease " + eventName + " " + Format(attributes) + " value +" + valueIncrease);
	}

	/// <summary>The attributes as {key: value, key: value}.</summary>
	private static string Format(Dictionary<string, string> attributes)
	{
		StringBuilder text = new StringBuilder("{");
		if (attributes != null)
		{
			bool first = true;
			foreach (KeyValuePair<string, string> pair in attributes)
			{
				if (!first)
				{
					text.Append(", ");
				}
				text.Append(pair.Key).Append(": ").Append(pair.Value);
				first = false;
			}
		}
		return text.Append("}").ToString();
	}

	private static void Log(string line)
	{
		line = "Localytics: " + line;
		calls.Add(line);
		Debug.Log(line);
	}
}
