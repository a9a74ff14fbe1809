using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Small helpers shared across the game.
/// </summary>
public static class GeneralUtils
{
	/// <summary>
	/// How many times the rating countdown starts from.
	/// </summary>
	public static int numTimesUntilShowRating = 5;

	/// <summary>
	/// The game's page in the app store; set from the GAME_STORE_URL environment variable.
	/// </summary>
	public static string storeURL = Environment.GetEnvironmentVariable("GAME_STORE_URL") ?? string.Empty;

	private const char VECTOR_SEPARATOR = ',';

	/// <summary>
	/// Opens the game's store page.
	/// </summary>
	public static void OpenStoreURL()
	{
		if(string.IsNullOrEmpty(storeURL))
		{
			Debug.LogWarning("No store URL is set");
			return;
		}
		Application.OpenURL(storeURL);
	}

	/// <summary>
	/// Strips "(Clone)" from the object's name, in place.
	/// </summary>
	public static void RemoveCloneFromName(GameObject go)
	{
		ResourceLoader.RemoveCloneFromName(go);
	}

	/// <summary>
	/// Scales an explosion effect, made for a radius of 1, to the blast radius.
	/// </summary>
	public static void SetEffectRadius(ParticleSystem effect, float radius)
	{
		effect.transform.localScale = Vector3.one * radius;
	}

	public static string LowerCaseFirstLetter(string text)
	{
		if(string.IsNullOrEmpty(text))
		{
			return text;
		}
		return char.ToLowerInvariant(text[0]) + text.Substring(1);
	}

	/// <summary>
	/// "x,y,z" with the invariant culture, read back by ConvertFormattedVector3StringToVector3.
	/// </summary>
	public static string ConvertVector3ToFormattedString(Vector3 vector)
	{
		return vector.x.ToString("R", CultureInfo.InvariantCulture) + VECTOR_SEPARATOR
			+ vector.y.ToString("R", CultureInfo.InvariantCulture) + VECTOR_SEPARATOR
			+ vector.z.ToString("R", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Reads the text that ConvertVector3ToFormattedString writes.
	/// </summary>
	public static Vector3 ConvertFormattedVector3StringToVector3(string text)
	{
		string[] parts = text.Split(VECTOR_SEPARATOR);
		return new Vector3(float.Parse(parts[0], CultureInfo.InvariantCulture),
			float.Parse(parts[1], CultureInfo.InvariantCulture),
			float.Parse(parts[2], CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// Counts the text mesh from one number to another, a step each frame, with the suffix after the number.
	/// </summary>
	public static IEnumerator ScrollNumber(int from, int to, tk2dTextMesh textMesh, string suffix)
	{
		int step = Mathf.Max(1, Mathf.Abs(to - from) / 30);
		int current = from;
		while(current != to)
		{
			current = to > current ? Mathf.Min(current + step, to) : Mathf.Max(current - step, to);
			SetNumber(textMesh, current, suffix);
			yield return null;
		}
		SetNumber(textMesh, to, suffix);
	}

	/// <summary>
	/// Counts the text mesh from one number to another over that many seconds, with the suffix after the number.
	/// </summary>
	public static IEnumerator ScrollNumberByTime(int from, int to, tk2dTextMesh textMesh, string suffix, float seconds)
	{
		float elapsed = 0f;
		while(elapsed < seconds)
		{
			SetNumber(textMesh, Mathf.RoundToInt(Mathf.Lerp(from, to, elapsed / seconds)), suffix);
			yield return null;
			elapsed += Time.deltaTime;
		}
		SetNumber(textMesh, to, suffix);
	}

	private static void SetNumber(tk2dTextMesh textMesh, int value, string suffix)
	{
		textMesh.text = value + suffix;
		textMesh.Commit();
	}

	/// <summary>
	/// Turns every renderer under root, root's own included, on or off.
	/// </summary>
	public static void RecursiveRendererEnabled(Transform root, bool enabled)
	{
		foreach(Renderer r in root.GetComponentsInChildren<Renderer>(true))
		{
			r.enabled = enabled;
		}
	}
}
