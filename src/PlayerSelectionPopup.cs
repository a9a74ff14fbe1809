/*
 * Popup that deactivates itself when its close button is clicked while it is enabled.
 */
using UnityEngine;

public class PlayerSelectionPopup : MonoBehaviour {

	public MenuButton closeBtn;
	
	void OnEnable()
	{
		closeBtn.OnClicked += ClosePopup;
	}
	
	void OnDisable()
	{
		closeBtn.OnClicked -= ClosePopup;
	}

	private void ClosePopup()
	{
		gameObject.SetActive(false);
	}
}
