// Stand-in for the 2D Toolkit plug-in (tk2d): tk2dTextMesh, a text label. Plain: nothing is drawn; the text,
// color and scale are stored, and the mesh size is computed from the text's length and the scale.
using UnityEngine;

/// <summary>A text label whose mesh is rebuilt when Commit is called. Plain: nothing is drawn.</summary>
public class tk2dTextMesh : MonoBehaviour
{
	/// <summary>Width of one character, in local units at scale 1.</summary>
	private const float CharacterWidth = 1f;

	/// <summary>Height of one line, in local units at scale 1.</summary>
	private const float LineHeight = 1f;

	[SerializeField]
	private string _text = string.Empty;

	[SerializeField]
	private Color _color = Color.white;

	[SerializeField]
	private Vector3 _scale = Vector3.one;

	/// <summary>The text shown once Commit is called.</summary>
	public string text
	{
		get
		{
			return _text;
		}
		set
		{
			_text = value ?? string.Empty;
		}
	}

	/// <summary>The text's color.</summary>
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

	/// <summary>The text's scale (the font size).</summary>
	public Vector3 scale
	{
		get
		{
			return _scale;
		}
		set
		{
			_scale = value;
		}
	}

	/// <summary>Rebuilds the mesh from text, color and scale. Plain: nothing is drawn, so there is no mesh to build.</summary>
	public void Commit()
	{
	}

	/// <summary>
	/// The size of the mesh the string would make at the current scale: the longest line's length times a
	/// character's width by the number of lines times a line's height.
	/// </summary>
	public Vector2 GetMeshDimensionsForString(string str)
	{
		if (string.IsNullOrEmpty(str))
		{
			return Vector2.zero;
		}
		string[] lines = str.Split('\n');
		int longest = 0;
		foreach (string line in lines)
		{
			if (line.Length > longest)
			{
				longest = line.Length;
			}
		}
		return new Vector2(longest * CharacterWidth * _scale.x, lines.Length * LineHeight * _scale.y);
	}
}
