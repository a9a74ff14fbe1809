// Stand-in for the 2D Toolkit plug-in (tk2d): tk2dSprite, a sprite from a sprite collection. Plain: nothing is
// drawn; the sprite id and color are stored and names are looked up in the collection.
using UnityEngine;

/// <summary>A sprite showing one sprite of its collection. Plain: nothing is drawn.</summary>
public class tk2dSprite : MonoBehaviour
{
	/// <summary>The collection the sprite's ids refer to.</summary>
	public tk2dSpriteCollectionData collection;

	[SerializeField]
	private int _spriteId;

	[SerializeField]
	private Color _color = Color.white;

	/// <summary>The id (index in the collection) of the sprite shown.</summary>
	public int spriteId
	{
		get
		{
			return _spriteId;
		}
		set
		{
			_spriteId = value;
		}
	}

	/// <summary>The sprite's tint.</summary>
	public Color color
	{
		get
		{
			return _color;
		}
		set
		{
			_color = value;
		}
	}

	/// <summary>The id of the sprite of that name in this sprite's collection; -1 (and a warning) when there is none.</summary>
	public int GetSpriteIdByName(string name)
	{
		int id = collection != null ? collection.GetSpriteIdByName(name) : -1;
		if (id < 0)
		{
			Debug.LogWarning("tk2dSprite: no sprite named \"" + name + "\" in the collection of " + gameObject.name);
		}
		return id;
	}
}
