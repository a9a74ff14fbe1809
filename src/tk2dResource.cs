/*
 * Serializable data holders: a table-of-contents entry pairing a resource GUID with an asset name
 * and GUID, a named platform scale, and a ScriptableObject wrapping one object reference.
 */
using UnityEngine;

using System;

[System.Serializable]
public class tk2dResourceTocEntry {
	public string resourceGUID = string.Empty;
	public string assetName = string.Empty;
	public string assetGUID = string.Empty;
}

[System.Serializable]
public class tk2dAssetPlatform {
	public string name = string.Empty;
	public float scale = 1.0f;
	
	public tk2dAssetPlatform(string name, float scale) {
		this.name = name;
		this.scale = scale;
	}
}

public class tk2dResource : ScriptableObject {
	public UnityEngine.Object objectReference;
}
