/*
 * Keeps one LevelChunkVariant child of a chunk active at a time. Awake numbers the variants from
 * 1, loads PrimaryGame additively when no PrimaryController exists, and destroys the listed
 * objects. While isXMLBuildingInProgress is set, variant enforcement is suspended.
 * GetSelectedVariantIndex returns the index of the first active variant, or -1.
 */
using UnityEngine;

public class LevelChunkController : MonoBehaviour {
	
	public Transform endOfLevelMarker;
	
	public bool includeInGame = true;
	public int difficultyRating = 1;
	
	public bool testAsXML = true;
	
	private bool isXMLBuildingInProgress;	// Used by DebugKeys.cs to temporarily disable the ForceOnlyOneVariantToBeEnabled function
	
	public bool IsXMLBuildingInProgress
	{
		get { return this.isXMLBuildingInProgress; }
		set { this.isXMLBuildingInProgress = value; }
	}
	
	public GameObject[] removeOnLoad;
	
	void Awake()
    {
		//This finds all variants within itself
		LevelChunkVariant[] foundChunks = this.transform.GetComponentsInChildren<LevelChunkVariant>(true);
		
		IndexAllVariantChunks(foundChunks);
		
		// When the chunk scene runs without the main game, this object is renamed after the scene
		// and "PrimaryGame" is loaded on top of it.
		if(FindObjectOfType(typeof(PrimaryController)) == null)
		{
			this.gameObject.name = Application.loadedLevelName;
			Application.LoadLevelAdditive("PrimaryGame");
		}
		
		// remove the requested objects
		if (this.removeOnLoad != null)
        {
            foreach (GameObject go in this.removeOnLoad)
            {
				// Null entries and objects carrying a LevelChunkController are skipped, so a chunk
				// root listed here survives.
				if(go != null && go.GetComponent<LevelChunkController>() == null)
				{
                	Destroy(go);
				}
            }
		}
    }
	
	private static void IndexAllVariantChunks(LevelChunkVariant[] levelChunkVariants)
	{
        for (int i = 0; i < levelChunkVariants.Length; i++)
        {
            // Indices follow GetComponentsInChildren order and include inactive variants; three
            // variants get 1, 2 and 3.
            levelChunkVariants[i].Index = i + 1;
        }
	}
	
	//Called by LevelChunkVariant to ensure only one variant is enabled at a time
	//BE CAREFUL: This function will be called multiple times in a single frame for each enabled chunk
	public void EnableSpecificVariant(LevelChunkVariant enabledLevelChunkVariant)
	{
		if(!this.isXMLBuildingInProgress)
		{
			// Nothing happens unless the given variant is itself active; every other active
			// variant is then switched off.
			if(enabledLevelChunkVariant.gameObject.activeSelf)
			{
				LevelChunkVariant[] variants = this.transform.GetComponentsInChildren<LevelChunkVariant>(true);
				
				foreach(LevelChunkVariant variant in variants)
				{
					if(variant != enabledLevelChunkVariant)
					{
						if(variant.gameObject.activeSelf)
						{
							variant.gameObject.SetActive(false);
						}
					}
				}
			}
		}
	}
	
	//This prevents there currently being more than one variant enabled by accident
	public void ForceOnlyOneVariantToBeEnabled(LevelChunkVariant except)
	{
		if(!this.isXMLBuildingInProgress)
		{
			int enabledCount = 0;
			
			LevelChunkVariant[] variants = this.transform.GetComponentsInChildren<LevelChunkVariant>(true);
			
			foreach(LevelChunkVariant variant in variants)
			{
				if(variant.gameObject.activeSelf)
				{
					enabledCount++;
				}
			}
			
			// When none is active, every variant other than except is switched on.
			if(enabledCount == 0)
			{
				foreach(LevelChunkVariant variant in variants)
				{
					if(variant != except)
					{
						variant.gameObject.SetActive(true);
					}
				}
			}
			else if(enabledCount > 1)
			{
				foreach(LevelChunkVariant variant in variants)
				{
					// Active variants other than except are switched off in hierarchy order until
					// one remains. With A, B and C active and except set to C, A goes off (2
					// left), B goes off (1 left), and C stays on.
					if(enabledCount > 1)
					{
						if(variant.gameObject.activeSelf && variant != except)
						{
							variant.gameObject.SetActive(false);
							enabledCount--;
						}
					}
				}
			}
		}
	}
	
	public LevelChunkVariant GetSelectedVariant()
	{
		// Null exempts no variant from the trimming.
		ForceOnlyOneVariantToBeEnabled(null);
		LevelChunkVariant selectedVariant = null;
		
		LevelChunkVariant[] variants = this.transform.GetComponentsInChildren<LevelChunkVariant>(true);
		
		foreach(LevelChunkVariant variant in variants)
		{
			// The first active variant in hierarchy order is returned; null if none is active.
			if(variant.gameObject.activeSelf)
			{
				selectedVariant = variant;
				break;
			}
		}
		
		return selectedVariant;
	}
	
	public int GetSelectedVariantIndex()
	{
		LevelChunkVariant selectedVariant = GetSelectedVariant();
		if (selectedVariant != null) 
		{
			return selectedVariant.Index;
		}
		
		// -1 means no active variant was found.
		return -1;
	}
}
