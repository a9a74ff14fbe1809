/*
 * On slow mobile devices, Awake swaps in the replacement materials if any are set, otherwise
 * disables the renderer, and disables the optional second renderer if one is assigned.
 */
using UnityEngine;

public class HideOnLowEndPlatforms : MonoBehaviour {
	public Renderer optionalSecondaryRenderer;
	public Material[] optionalMaterialReplacements;

	void Awake ()
	{
		if(Platforms.IsMobileSlow)
		{
			if(optionalMaterialReplacements.Length > 0)
			{
				renderer.sharedMaterials = optionalMaterialReplacements;
			}
			else if(renderer)
			{
				renderer.enabled = false;
			}

			if(optionalSecondaryRenderer)
			{
				optionalSecondaryRenderer.enabled = false;
			}
		}
	}
}
