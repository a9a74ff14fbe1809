/*
 * Describes one placed prefab in a level: its name, path, transform, kind, variant and
 * hide-on-slow flag. It is built either from direct values or from parallel attribute-name and
 * value arrays, and ConvertToXMLParams produces such name/value pairs back. Parsing starts from
 * defaults, so absent attributes keep them. Serialization leaves out values equal to those
 * defaults, so a round trip restores the same state. SetDefaultValues and ParseAttrValuePair are
 * virtual and called from the base constructor, so subclass overrides run before the subclass
 * constructor body.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelObject {
	/// <summary>
	/// Must equal the number of Types members, because LevelChunkObject sizes its per-type counts
	/// with it.
	/// </summary>
	public static int TYPES_LENGTH = 4;
	public enum Types {
		Default,
		Enemy,
		Crate,
		Nuts
	}
	
	public LevelObject(string prefabName, string prefabFullPath, Vector3 position, Vector3 eulerAngles, Vector3 scale, LevelObject.Types type, int variant, bool hideOnSlow) {
		this.PrefabName = prefabName;
		this.PrefabFullPath = prefabFullPath;
		this.Position = position;
		this.EulerAngles = eulerAngles;
		this.Scale = scale;
		this.IsEnabled = true;
		this.Type = type;
		this.Variant = variant;
		this.HideOnSlow = hideOnSlow;
	}
	
	public LevelObject(string[] attributes, string[] attributeValues) {
		SetDefaultValues();
		// The arrays are paired by index, so attributeValues needs at least as many entries as
		// attributes. Unknown names are ignored.
		for(int i = 0; i < attributes.Length; i++){
			ParseAttrValuePair(attributes[i], attributeValues[i]);
		}
	}
	
	public string PrefabName {
		get; private set;
	}
	
	public string PrefabFullPath {
		get; private set;
	}
	
	public Vector3 Position {
		get; private set;
	}
	
	public Vector3 EulerAngles {
		get; private set;
	}
	
	public Vector3 Scale {
		get; private set;
	}
	
	public LevelObject.Types Type {
		get; private set;
	}
	
	public int Variant {
		get; private set;
	}
	
	public bool IsEnabled {
		get; set;
	}
	
	public bool HideOnSlow {
		get; set;
	}
	
	protected virtual void SetDefaultValues() {
		PrefabName = string.Empty;
		PrefabFullPath = string.Empty;
		Position = Vector3.zero;
		EulerAngles = Vector3.zero;
		Scale = Vector3.one;
		Type = LevelObject.Types.Default;
		Variant = -1;
		HideOnSlow = false;
		IsEnabled = true;
	}
	
	protected virtual bool ParseAttrValuePair(string attr, string val) {
		bool wasFound = true;
		if(attr == "prefabName") {
			PrefabName = val;
		}else if(attr == "prefabFullPath"){
			PrefabFullPath = val;
		}else if(attr == "position"){
			Position = GeneralUtils.ConvertFormattedVector3StringToVector3(val);
		}else if(attr == "eulerAngles"){
			EulerAngles = GeneralUtils.ConvertFormattedVector3StringToVector3(val);
		}else if(attr == "scale"){
			Scale = GeneralUtils.ConvertFormattedVector3StringToVector3(val);
		}else if(attr == "type"){
			// Type is stored as the enum's integer, for example 1 for Enemy. int.Parse and
			// bool.Parse throw on malformed text.
			Type = (LevelObject.Types)int.Parse(val);
		}else if(attr == "variant"){
			Variant = int.Parse(val);
		}else if(attr == "hideOnSlow"){
			HideOnSlow = bool.Parse(val);
		}else{
			wasFound = false;
		}
		return wasFound;
	}
	
	public virtual Dictionary<string, string> ConvertToXMLParams() {
		Dictionary<string, string> xmlParams = new Dictionary<string, string>();
		xmlParams.Add("prefabName", PrefabName);
		xmlParams.Add("prefabFullPath", PrefabFullPath);
		xmlParams.Add("position", GeneralUtils.ConvertVector3ToFormattedString(Position));
		xmlParams.Add("eulerAngles", GeneralUtils.ConvertVector3ToFormattedString(EulerAngles));
		xmlParams.Add("scale", GeneralUtils.ConvertVector3ToFormattedString(Scale));
		if(Type != Types.Default){
			xmlParams.Add("type", string.Empty + (int)Type);
		}
		// Variants of 0 and below are omitted and read back as -1. LevelChunkObject treats both as
		// always enabled.
		if(Variant > 0) {
			xmlParams.Add("variant", string.Empty + Variant);
		}
		if(HideOnSlow) {
			xmlParams.Add("hideOnSlow", "True");
		}
		return xmlParams;
	}
	
	public override string ToString ()
	{
		return "PrefabName:" + PrefabName + ", PrefabFullPath:" + PrefabFullPath + ", Position:" + Position.ToString() + ", EulerAngles:" + EulerAngles.ToString() + ", Scale:" + Scale.ToString() + ", Type:" + Type + ", Variant:" + Variant + ", HideOnSlow:" + HideOnSlow;
	}
}
