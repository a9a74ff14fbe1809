using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the game's text data (XML TextAssets) from Resources.
/// </summary>
public static class ResourceLoader
{
	/// <summary>
	/// The text of the XML TextAsset at that Resources path, or null when there is none.
	/// </summary>
	public static string LoadXMLFromResources(string path)
	{
		TextAsset asset = Resources.Load(path, typeof(TextAsset)) as TextAsset;
		if(asset == null)
		{
			Debug.LogError("No XML found in Resources at: " + path);
			return null;
		}
		return asset.text;
	}

	/// <summary>
	/// Every TextAsset of one Resources folder.
	/// </summary>
	public static TextAsset[] LoadAllXMLFromResources(string folder)
	{
		List<TextAsset> assets = new List<TextAsset>();
		foreach(Object asset in Resources.LoadAll(folder, typeof(TextAsset)))
		{
			assets.Add((TextAsset)asset);
		}
		return assets.ToArray();
	}

	/// <summary>
	/// Every TextAsset of several Resources folders, folder by folder.
	/// </summary>
	public static TextAsset[] LoadAllXMLFromResourcesMultipleFolders(string[] folders)
	{
		List<TextAsset> assets = new List<TextAsset>();
		foreach(string folder in folders)
		{
			assets.AddRange(LoadAllXMLFromResources(folder));
		}
		return assets.ToArray();
	}

	/// <summary>
	/// Strips "(Clone)" from the object's name and hands the object back.
	/// </summary>
	public static GameObject RemoveCloneFromName(GameObject go)
	{
		go.name = go.name.Replace("(Clone)", string.Empty);
		return go;
	}
}
