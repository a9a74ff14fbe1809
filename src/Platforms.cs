using UnityEngine;

/// <summary>
/// What kind of device the game runs on, from the platform, the hardware and the screen's shape.
/// </summary>
public static class Platforms
{
	private const float ASPECT_TOLERANCE = 0.05f;

	public static bool IsiOS
	{
		get { return Application.platform == RuntimePlatform.IPhonePlayer; }
	}

	public static bool IsAndroid
	{
		get { return Application.platform == RuntimePlatform.Android; }
	}

	public static bool IsMobile
	{
		get { return IsiOS || IsAndroid; }
	}

	/// <summary>
	/// A mobile device with one core or under 1 GB of memory.
	/// </summary>
	public static bool IsMobileSlow
	{
		get { return IsMobile && (SystemInfo.processorCount < 2 || SystemInfo.systemMemorySize < 1024); }
	}

	/// <summary>
	/// An iOS device with at least four cores and 2 GB of memory.
	/// </summary>
	public static bool IsiOSSuperFast
	{
		get { return IsiOS && IsSuperFastHardware; }
	}

	/// <summary>
	/// An Android device with at least four cores and 2 GB of memory.
	/// </summary>
	public static bool IsAndroidSuperFast
	{
		get { return IsAndroid && IsSuperFastHardware; }
	}

	public static bool IsMobileSixteenByNine
	{
		get { return IsMobile && IsAspect(16f / 9f); }
	}

	public static bool IsMobileSixteenByTen
	{
		get { return IsMobile && IsAspect(16f / 10f); }
	}

	public static bool IsMobileThreeByTwo
	{
		get { return IsMobile && IsAspect(3f / 2f); }
	}

	private static bool IsSuperFastHardware
	{
		get { return SystemInfo.processorCount >= 4 && SystemInfo.systemMemorySize >= 2048; }
	}

	/// <summary>
	/// Whether the screen's long side over its short side is that ratio.
	/// </summary>
	private static bool IsAspect(float ratio)
	{
		float longSide = Mathf.Max(Screen.width, Screen.height);
		float shortSide = Mathf.Max(1, Mathf.Min(Screen.width, Screen.height));
		return Mathf.Abs(longSide / shortSide - ratio) < ASPECT_TOLERANCE;
	}
}
