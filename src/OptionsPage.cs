/*
 * Options screen that, while enabled, sets the sound and music toggles from saved settings and
 * routes its buttons to the title screen. Resetting the game first shows a confirmation dialog and
 * clears the save only when OK is chosen.
 */
using UnityEngine;

public class OptionsPage : MonoBehaviour {
	
	public MenuButton creditsBtn;
	
	public ToggleButton soundToggleBtn;
	public ToggleButton musicToggleBtn;
	
	public MenuButton clearSavedGameBtn;
	
	public GameObject loadingMessage;
	
	public MenuButton backBtn;
	
	public TitleScreen titleScreen;
	
	private DialogBox dialogWarningResetGame;
	
	void OnEnable()
	{
		// The toggles are set before their handlers are attached, so this initial state is not
		// written back to the save.
		soundToggleBtn.IsOn = SaveData.GetIsSoundFxEnabled();
		
		musicToggleBtn.IsOn = SaveData.GetIsMusicEnabled();
		
		creditsBtn.OnClicked += ShowCredits;
		
		soundToggleBtn.OnToggle += SoundToggle;
		musicToggleBtn.OnToggle += MusicToggle;
		
		clearSavedGameBtn.OnClicked += ClearSavedGame;
		
		backBtn.OnClicked += BackToHome;
	}
	
	void OnDisable()
	{
		creditsBtn.OnClicked -= ShowCredits;
		
		soundToggleBtn.OnToggle -= SoundToggle;
		musicToggleBtn.OnToggle -= MusicToggle;
		
		clearSavedGameBtn.OnClicked -= ClearSavedGame;
		
		backBtn.OnClicked -= BackToHome;
	}
	
	private void BackToHome()
	{
		titleScreen.CloseOptionsScreen();
	}
	
	private void ClearSavedGame()
	{
		dialogWarningResetGame = DialogSystem.Instance.DisplayDialog(LocalizationManager.GetText("General-ResetGame").ToUpper(), 
		LocalizationManager.GetText("General-ResetGameWarning").ToUpper(), 
		LocalizationManager.GetText("General-OkBtn").ToUpper(), LocalizationManager.GetText("General-CancelBtn").ToUpper());
		
		// DialogSystem has already attached its own handler to this box, so both run on selection;
		// this one removes itself before acting.
		dialogWarningResetGame.OnSelection += ResetGameSelectionComplete;
	}
	
	/// <summary>
	/// deleteGame is the dialog's OK result. On OK, the page is moved left by LOCAL_X_OFFSET and
	/// then the saved game is cleared.
	/// </summary>
	private void ResetGameSelectionComplete(bool deleteGame)
	{
		dialogWarningResetGame.OnSelection -= ResetGameSelectionComplete;
		
		if(deleteGame)
		{
			HideButtons();
			titleScreen.ClearSavedGame();
		}
	}
	
	private void HideButtons()
	{
		transform.localPosition = Vector3.left*TitleScreen.LOCAL_X_OFFSET;
	}
	
	/// <summary>
	/// Each toggle saves the new state and applies it at once to the audio manager or the music
	/// player.
	/// </summary>
	private void SoundToggle(ToggleButton toggleBtn)
	{
		SaveData.SetIsSoundFxEnabled(toggleBtn.IsOn);
		AudioManager.Instance.ToggleIsAudioPlayable(toggleBtn.IsOn);
	}
	
	private void MusicToggle(ToggleButton toggleBtn)
	{	
		SaveData.SetIsMusicEnabled(toggleBtn.IsOn);
		MusicPlayer.Instance.ToggleMusicMute(toggleBtn.IsOn);
	}
	
	private void ShowCredits()
	{	
		titleScreen.OpenCreditsScreen();
	}
	
}
