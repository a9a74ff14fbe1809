/*
 * Lazy singleton holding the menu audio clips: Instance returns a MenuSounds from the scene if one
 * exists, otherwise it instantiates the Data/_MenuSounds resource and keeps its component.
 */
using UnityEngine;

public class MenuSounds : MonoBehaviour 
{	
	public static MenuSounds instance;
	
	public static MenuSounds Instance
	{
		get
		{
			if(instance == null)
			{
				instance = FindObjectOfType(typeof(MenuSounds)) as MenuSounds;
				if(instance == null)
				{
					GameObject go = (GameObject)Instantiate(Resources.Load("Data/_MenuSounds"));
					GeneralUtils.RemoveCloneFromName(go);
					instance = go.GetComponent<MenuSounds>();
				}
			}
			return instance;
		}
	}

	public AudioClip pressButton;	
	public AudioClip purchasedItem;
	public AudioClip equipItem;
}
