using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// What every job test shares: a fresh engine and save, frames, and a player's clicks and keys.
/// </summary>
public static class Play
{
	public const float Frame = 1f / 30f;

	/// <summary>
	/// A new start: an empty scene, no saved game (in a test folder), no logged calls, Android, the screen's default size.
	/// </summary>
	public static void Fresh()
	{
		Host.Reset();
		Environment.SetEnvironmentVariable("UNITY_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-data-" + Environment.ProcessId));
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
		Screen.SetSize(1280, 720);
		GoogleIAB.calls.Clear();
		LocalyticsAndroid.calls.Clear();
		PlayHaven.PlayHavenContentRequester.calls.Clear();
		NotificationPlugin.calls.Clear();
	}

	/// <summary>
	/// Runs frames of 1/30 s until that much real time has passed.
	/// </summary>
	public static void Seconds(float seconds)
	{
		Host.RunFor(seconds, Frame);
	}

	/// <summary>
	/// Runs frames until the condition holds (at most the given seconds); returns whether it held.
	/// </summary>
	public static bool Until(Func<bool> condition, float seconds = 10f)
	{
		for (float t = 0f; t < seconds; t += Frame)
		{
			if (condition())
			{
				return true;
			}
			Host.RunFrame(Frame);
		}
		return condition();
	}

	/// <summary>
	/// A mouse click at the object's place on that camera's screen: press for a frame, release for a frame.
	/// </summary>
	public static void Click(Camera camera, Component target)
	{
		Vector3 point = camera.WorldToScreenPoint(target.transform.position);
		Input.SetMouse(point, true);
		Host.RunFrame(Frame);
		Input.SetMouse(point, false);
		Host.RunFrame(Frame);
	}

	/// <summary>
	/// The game logged no exception.
	/// </summary>
	public static void NoErrors()
	{
		Assert.DoesNotContain(Debug.lines, l => l.StartsWith("Exception"));
	}

	/// <summary>
	/// A key pressed for one frame.
	/// </summary>
	public static void Key(KeyCode key)
	{
		Input.SetKey(key, true);
		Host.RunFrame(Frame);
		Input.SetKey(key, false);
		Host.RunFrame(Frame);
	}
}
