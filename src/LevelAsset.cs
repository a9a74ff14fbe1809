/*
 * Counts how often one prefab is used in each level, keyed by level name. For example, calling
 * AddLevelUse twice for level A and once for level B stores A=2 and B=1, and GetTotalNumOfUses
 * returns 3.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelAsset {
	public LevelAsset (string prefabName, string prefabFullPath) {
		this.PrefabName = prefabName;
		this.PrefabFullPath = prefabFullPath;
		this.UsesPerLevel = new Dictionary<string, int>();
	}
	
	public string PrefabName {
		get;
		private set;
	}
	
	public string PrefabFullPath {
		get;
		private set;
	}
	
	public Dictionary<string, int> UsesPerLevel {
		get;
		private set;
	}
	
	public void AddLevelUse(string levelName) {
		if(UsesPerLevel.ContainsKey(levelName)) {
			UsesPerLevel[levelName]++;
		}else{
			UsesPerLevel.Add(levelName, 1);
		}
	}
	
	public int GetTotalNumOfUses() {
		int numOfUses = 0;
		foreach(KeyValuePair<string, int> kvp in UsesPerLevel) {
			numOfUses += kvp.Value;
		}
		return numOfUses;
	}
}
