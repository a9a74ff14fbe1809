/*
 * Keeps one persistent dialog manager that shows one box at a time over a shared background. It
 * creates a standard box and a right-side box on first use and reuses them after that. Each
 * Display call hides the box and the background, fills in the content, then starts a coroutine
 * that shows the background after 0.1 s and the box 0.05 s later. When the game is paused, those
 * delays are measured in real time. A choice on a standard or custom box removes the handler and
 * hides that box after 0.05 s, and the background is hidden only when forceHideBackground is true.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DialogSystem : MonoBehaviour {

	public GameObject dialogBoxPrefab;
	
	public GameObject dialogBoxRightPrefab;
	
	public GameObject background;
	
	private DialogBox dialogBox;
	private DialogBoxRight dialogBoxRight;
	private bool forceHideBackground = false;
	
	private DialogBox activeDialogBox;
	
	private static DialogSystem instance;
	
	/// <summary>
	/// Finds an existing DialogSystem in the scene. Failing that, it instantiates the prefab loaded
	/// from Resources, strips the clone suffix from its name and takes its DialogSystem component.
	/// </summary>
	public static DialogSystem Instance
	{
	    get
	    {
	        if(instance == null)
	        {
		        instance = GameObject.FindObjectOfType(typeof(DialogSystem)) as DialogSystem;
		        
				if(instance == null)
				{
					GameObject dialogSystemGO = (GameObject)GameObject.Instantiate(Resources.Load("Data/_DialogSystem"));
					GeneralUtils.RemoveCloneFromName(dialogSystemGO);
					instance = dialogSystemGO.GetComponent<DialogSystem>();
				}
	        }
	        
	        return instance;
	    }
	}
	
	/// <summary>
	/// The first instance becomes the singleton and survives scene loads. Any later duplicate
	/// destroys its own GameObject and returns before the background is touched.
	/// </summary>
	void Awake () 
	{
    	if (instance == null)
    	{     
        	instance = this;
        	DontDestroyOnLoad(gameObject);
   		}
    	else if (instance != this)
    	{
        	Destroy(gameObject);
        	return;
   		}
   		
   		background.SetActive(false);
	}
	
	public DialogBoxRight DisplayDialogRight(string title, string description)
	{
		return DisplayDialogRight(title, description, true);
	}
	
	/// <summary>
	/// Hides whichever box was active before switching. Unlike DisplayDialog, this method does not
	/// subscribe DialogBoxSelectionResult to the right-side box.
	/// </summary>
	public DialogBoxRight DisplayDialogRight(string title, string description, bool showBG)
	{
		if(activeDialogBox != null)
		{
			activeDialogBox.gameObject.SetActive(false);
		}
		print("DialogSystem.DisplayDialogRight");
		if(dialogBoxRight == null)
		{
		    dialogBoxRight = ((GameObject)GameObject.Instantiate(dialogBoxRightPrefab)).GetComponent<DialogBoxRight>();
			
			dialogBoxRight.transform.ParentWithoutLocalTransformChanges(transform);
		}
		
		activeDialogBox = dialogBoxRight;
		// The box stays inactive until the reveal coroutine turns it on, so it appears only after
		// the delay.
		activeDialogBox.gameObject.SetActive(false);
		
		background.SetActive(false);
		
		dialogBoxRight.InfoUpdate(title, description);
		
		// showBG chooses the coroutine; both wait the same 0.15 s in total before showing the box.
		if(showBG)
		{
			StartCoroutine(WaitAndDisplayPopup());
		}
		else
		{
			StartCoroutine(WaitAndDisplayPopupNoBG());
		}
		
		return dialogBoxRight;
	}
	
	public DialogBox DisplayDialog(string title, string description, string ok)
	{
		return DisplayDialog(title, description, ok, string.Empty);
	}
	
	public DialogBox DisplayDialog(string title, string description, string ok, float descriptionFontScale)
	{
		return DisplayDialog(title, description, ok, string.Empty, descriptionFontScale);
	}
	
	public DialogBox DisplayDialog(string title, string description, string ok, string cancel)
	{
		return DisplayDialog(title, description, ok, cancel, DialogBox.DEFAULT_DESCRIPTION_FONT_SCALE);
	}
	
	/// <summary>
	/// All standard dialogs share one box created on first use. The selection handler added below
	/// removes itself once a choice is made.
	/// </summary>
	public DialogBox DisplayDialog(string title, string description, string ok, string cancel, float descriptionFontScale)
	{
		if(dialogBox == null)
		{
		    dialogBox = ((GameObject)GameObject.Instantiate(dialogBoxPrefab)).GetComponent<DialogBox>();
			
			dialogBox.transform.ParentWithoutLocalTransformChanges(transform);
		}
		
		activeDialogBox = dialogBox;
		activeDialogBox.gameObject.SetActive(false);
		
		background.SetActive(false);
		
		activeDialogBox.OnSelection += DialogBoxSelectionResult;
		
		activeDialogBox.InfoUpdate(title, description, ok, cancel, descriptionFontScale);
		
		StartCoroutine(WaitAndDisplayPopup());
		
		return dialogBox;
	}
	
	/// <summary>
	/// Shows customDialogBox in place of the default box and returns it.
	/// </summary>
	public DialogBox DisplayCustomDialog(DialogBox customDialogBox)
	{
		// No text is passed in here; the caller's box is only wired through SetupEvents before the
		// delayed reveal.
		activeDialogBox = customDialogBox;
		activeDialogBox.gameObject.SetActive(false);
		
		background.SetActive(false);
		
		activeDialogBox.OnSelection += DialogBoxSelectionResult;
		
		activeDialogBox.SetupEvents();
		
		StartCoroutine(WaitAndDisplayPopup());
		
		return customDialogBox;
	}
	
	/// <summary>
	/// Same timing as WaitAndDisplayPopup but leaves the background hidden. When Time.timeScale is
	/// 0, WaitForSeconds would never complete, so the code polls realtimeSinceStartup every frame
	/// instead.
	/// </summary>
	IEnumerator WaitAndDisplayPopupNoBG()
	{
		float realTimeStart = 0;
		
		if(Time.timeScale != 0)
		{
	 		yield return new WaitForSeconds(0.1f);
		}
		else
		{
	    	realTimeStart = Time.realtimeSinceStartup;
	    	while(Time.realtimeSinceStartup-realTimeStart < 0.1f) 
	    	{
				yield return null;
			}
		}
		
		if(Time.timeScale != 0)
		{
	 		yield return new WaitForSeconds(0.05f);
		}
		else
		{
	    	realTimeStart = Time.realtimeSinceStartup;
	    	while(Time.realtimeSinceStartup-realTimeStart < 0.05f) 
	    	{
				yield return null;
			}
		}
	
		activeDialogBox.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Paused example: frames are skipped until 0.1 real seconds pass, the background is shown,
	/// then 0.05 more seconds pass before the box is shown.
	/// </summary>
	IEnumerator WaitAndDisplayPopup()
	{
		float realTimeStart = 0;
		
		if(Time.timeScale != 0)
		{
	 		yield return new WaitForSeconds(0.1f);
		}
		else
		{
	    	realTimeStart = Time.realtimeSinceStartup;
	    	while(Time.realtimeSinceStartup-realTimeStart < 0.1f) 
	    	{
				yield return null;
			}
		}
		
		background.SetActive(true);
		
		
		if(Time.timeScale != 0)
		{
	 		yield return new WaitForSeconds(0.05f);
		}
		else
		{
	    	realTimeStart = Time.realtimeSinceStartup;
	    	while(Time.realtimeSinceStartup-realTimeStart < 0.05f) 
	    	{
				yield return null;
			}
		}
	
		activeDialogBox.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Waits 0.05 s, in real time when paused, then hides the active box. The background is hidden
	/// only if forceHideBackground is true when the wait ends.
	/// </summary>
	IEnumerator WaitAndHidePopup()
	{	
		if(Time.timeScale != 0)
		{
	 		yield return new WaitForSeconds(0.05f);
		}
		else
		{
	    	float realTimeStart = Time.realtimeSinceStartup;
	    	while(Time.realtimeSinceStartup-realTimeStart < 0.05f) 
	    	{
				yield return null;
			}
		}
		
		if(activeDialogBox != null)
		{
			activeDialogBox.gameObject.SetActive(false);
		}
		
		if(forceHideBackground)
		{
			if(background != null)
			{
				background.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// isOkSelected is not used here; callers that need the choice subscribe to OnSelection
	/// themselves, as OptionsPage does.
	/// </summary>
	private void DialogBoxSelectionResult(bool isOkSelected)
	{
		StartCoroutine(WaitAndHidePopup());
		// The flag is set after StartCoroutine but before the coroutine reads it, because the
		// coroutine always yields before reaching its check.
		forceHideBackground = true;
		
		activeDialogBox.OnSelection -= DialogBoxSelectionResult;
	}
	
	/// <summary>
	/// These two methods set the background directly and record in forceHideBackground whether
	/// WaitAndHidePopup should hide it.
	/// </summary>
	public void EnableBackgroundOnly()
	{
		forceHideBackground = false;
		
		background.SetActive(true);
	}
	
	public void DisableBackgroundOnly()
	{
		forceHideBackground = true;
		
		background.SetActive(false);
	}
}
