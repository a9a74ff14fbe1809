/*
 * Animates a TextMesh by appending a dot every 0.7 seconds and resetting to the starting text.
 */
using UnityEngine;
using System.Collections;

public class LoadingText : MonoBehaviour
{
	public TextMesh textMesh;
	private string initalText;
		
	void Start()
	{
		this.initalText = this.textMesh.text;
		StartCoroutine(TextChangeLoop());
	}
	
	IEnumerator TextChangeLoop()
	{
		while(true)
		{
			this.textMesh.text += ".";
			
			// The third dot triggers an immediate reset, so "Loading" cycles through "Loading.",
			// "Loading.." and "Loading".
			if(this.textMesh.text.Length >= this.initalText.Length + 3)
			{
				this.textMesh.text = this.initalText;
			}
			
			yield return new WaitForSeconds(0.7f);
		}
	}
}
