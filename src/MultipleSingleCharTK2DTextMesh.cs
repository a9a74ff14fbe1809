using UnityEngine;

public class MultipleSingleCharTK2DTextMesh : MonoBehaviour {

	public tk2dTextMesh[] textMeshes;
	
	//this textMesh uses right justify:
		//This means if text is "1" and 4 tk2dTextMesh exist, only the 4th textMesh will show
	//if "12", then 3rd and 4th will show
	//if "123", then 2nd, 3rd and 4th textMesh will show.
	public string emptyChar = string.Empty;
	
	/// <summary>
	/// The text. [if accessed we don't try to access the textmeshes, only set text]
	/// </summary>
	/// <value>
	/// The text.
	/// </value>
	private string _text;
	public string text {
		get { return _text; }
		set
		{
			_text = value;
			// Longer text keeps its leftmost characters: "12345" on 4 meshes becomes "1234".
			if(_text.Length > textMeshes.Length)
			{
				_text = _text.Substring(0, textMeshes.Length);
			}
			isDirty = true;
		}
	}
	
	bool isDirty = false;
	
	public void Commit()
	{
		// Does nothing unless text was set since the last Commit.
		if(isDirty)
		{
			int meshCount = textMeshes.Length;
			tk2dTextMesh currTK2DTextMesh;
			
			int charIndex = text.Length - 1;
			
			// Fills from the last mesh backwards, so text is right aligned; unused meshes get
			// emptyChar.
			for(int i = meshCount - 1; i >= 0; i--)
			{
				currTK2DTextMesh = textMeshes[i];
				if(charIndex >= 0)
				{
					currTK2DTextMesh.text = string.Empty + _text[charIndex];
					charIndex--;
				}
				else
				{
					currTK2DTextMesh.text = emptyChar;
				}
				currTK2DTextMesh.Commit();
			}
			
			isDirty = false;
		}
		
	}
	
	
}
