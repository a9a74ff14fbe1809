// Stand-in for the 2D Toolkit plug-in (tk2d): tk2dSpriteCollectionData, a named set of sprites. Plain: it holds
// the sprites' names only; there are no textures.
using UnityEngine;

/// <summary>A sprite collection: the names of its sprites, a sprite's id being its index.</summary>
public class tk2dSpriteCollectionData : MonoBehaviour
{
	/// <summary>The sprites' names; a sprite's id is its index here.</summary>
	public string[] spriteNames = new string[0];

	/// <summary>The id of the sprite of that name, or -1 when the collection has no such sprite.</summary>
	public int GetSpriteIdByName(string name)
	{
		if (spriteNames != null)
		{
			for (int i = 0; i < spriteNames.Length; i++)
			{
				if (spriteNames[i] == name)
				{
					return i;
				}
			}
		}
		return -1;
	}
}
