/*
 * Shows a localized header once in Start and, on each Init, the next thank-you message, cycling
 * through the ThankYou_Thought_ entries.
 */
using UnityEngine;

public class ThankYou : MonoBehaviour {

	public tk2dTextMesh titleText, messageText;

	private int thankYouThoughtIdx = 0;
	private int numThoughts;
		
	/// <summary>
	/// Wraps the index to 0 past the count, and an empty entry also falls back to entry 0. With 3
	/// entries, successive calls return entries 0, 1, 2, 0.
	/// </summary>
	private string GetNextThankYouThought() {
		if (thankYouThoughtIdx >= numThoughts) {
			thankYouThoughtIdx = 0;
		}

		string thoughtID = "ThankYou_Thought_" + thankYouThoughtIdx;
		string text = LocalizationManager.GetText ("ThankYou", thoughtID);
		if(text.Equals(string.Empty)) {
			text = LocalizationManager.GetText ("ThankYou", "ThankYou_Thought_0");
			thankYouThoughtIdx = 0;
		}

		thankYouThoughtIdx++;
		
		return text;
	}
	
	void OnEnable() {
	}
	
	void OnDisable() {
	}

	void Start () {
		titleText.text = LocalizationManager.GetText ("ThankYou", "ThankYou_Header").ToUpper ();
		titleText.Commit();
	}
	
	public void Init() {
		numThoughts = LocalizationManager.GetNumTextEntriesInCategory("ThankYou-ThankYou_Thought_");
		
		messageText.text = GetNextThankYouThought ().ToUpper ();
		messageText.Commit();
	}
}
