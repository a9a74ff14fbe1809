/*
 * LevelObject subtype that passes both construction paths, direct values or parallel
 * attribute-name and value arrays, unchanged to the base class.
 */
using UnityEngine;

public class EnemyLevelObject : LevelObject {
	public EnemyLevelObject(string prefabName, string prefabFullPath, Vector3 position, Vector3 eulerAngles, Vector3 scale, LevelObject.Types type, int variant, bool hideOnSlow) : 
		base(prefabName, prefabFullPath, position, eulerAngles, scale, type, variant, hideOnSlow){ 
		
	}
	
	public EnemyLevelObject(string[] attributes, string[] attributeValues) : base(attributes, attributeValues) {
		
	}
}
