/*
 * Streams a side-scrolling level as chunks laid end to end along x. On the first BuildInit, chunk
 * XML from two Resources folders is parsed into LevelChunkObjects, and one GameObjectPool is sized
 * per prefab; enemy and nut pools are registered with their managers. Each BuildInit lays the
 * start chunk and one more. PlayerPositionUpdate builds the next chunk when the player comes
 * within 50 units of the end. Only two chunks are kept, and the oldest returns to the pools.
 * Chunks are picked at random by current world and difficulty, avoiding immediate repeats. Lane
 * texture offset and day/night progress follow the player. runCounter discards delayed spawns left
 * over from an earlier run.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class LevelBuilder : MonoBehaviour 
{
	public GameObject poolsContainer;
	public GameObject enemyPoolContainer;
	public EnemyManager enemyManager;
	public NutsManager nutsManager;
	
	/// <summary>
	/// Keyed by prefab name. ReleaseLevelChunk finds a pool by the released object's name, so that
	/// name must match a key here.
	/// </summary>
	private Dictionary<string, GameObjectPool> pools = new Dictionary<string, GameObjectPool>();
	private Dictionary<string, LevelChunkObject> levelChunks = new Dictionary<string, LevelChunkObject>();
	
	private List<string> levelChunkNames = new List<string>();
	/// <summary>
	/// One list of spawned objects per chunk, in build order, with index 0 the oldest. A chunk's
	/// list is appended by WaitAndFetchNewLevel, which can be up to two frames after
	/// BuildLevelChunk.
	/// </summary>
	private List<List<GameObject>> builtChunksItemsList = new List<List<GameObject>>();
	/// <summary>
	/// Parallel list for objects added at runtime. It gains an entry synchronously in
	/// BuildLevelChunk, and ManuallyAddDynamicObjectToRecentChunk adds to its last entry so those
	/// objects are released with that chunk.
	/// </summary>
	private List<List<GameObject>> dynamicChunkItemList = new List<List<GameObject>>();
	
	/// <summary>
	/// When a build starts with this many chunks present, the oldest entry of both lists is
	/// released first.
	/// </summary>
	private int maxNumOfActiveChunks = 2;
	/// <summary>
	/// X where the next chunk begins; each build adds the built chunk's width.
	/// </summary>
	private float levelPosX = 10f;
	private float distanceFromEndOfChunkToLoadNext = 50f;
	/// <summary>
	/// Start x of the most recently built chunk; crossing it sends the pending debug chunk name to
	/// GameStats.
	/// </summary>
	private float prevLevelPosX;
	private string prevLevelName = string.Empty;
	
	private int debugLevelVariantCount = 0;
	private string nextLevelDebugName = string.Empty;
	private int nextLevelDebugVariant = -1;
	
	public Material laneMaterial;
	
	//Material Assets
	// Build Init Assets
	public Material oilfieldsSkyMat;
	public Material farmlandsSkyMat;
	public Light directionalLight;
	public DayNightLightManager dayNightLightManager;
	public Color oilfieldsLightColor;
	public Color farmlandsLightColor;
	public Skybox gameCameraSkybox;
	/// <summary>
	/// Parsing and pool creation happen once per component lifetime; later runs reuse the same
	/// pools and chunk data.
	/// </summary>
	private bool hasLevelsBeenParsed = false;
	/////////////
	
	private LevelChunkObject startingWorldChunk;
	/// <summary>
	/// Start chunks are parsed into levelChunks on the first run, then moved out into these fields
	/// after building, so random selection can never pick them. BuildInit puts them back on each
	/// later run.
	/// </summary>
	private LevelChunkObject startingTutorialWorldChunk;
	
	public int worldNum = 1;
	private int totalWorldNum = 1;
	
	// use if you want to test a specific level, some debug features revolve around this
	public string testSpecificLevelChunk = string.Empty;
	
	private string worldPrefix = "Level";
	private string startingChunkName = "-Start";
	/// <summary>
	/// Chunk names follow the pattern prefix, world digits, then a dash, as in "Level1-Start".
	/// GetWorldNumFromFileName depends on this layout.
	/// </summary>
	private string tutorialChunkName = "-StartTutorial";

	// linear level test debug
	public bool debugTestLevelsInOrder = false;
	public int debugLevelInc = 0;
	private int debugLevelVariantInc = -1;

	/// <summary>
	/// A value above 0 forces that 1-based variant for every built chunk.
	/// </summary>
	[HideInInspector]
	public int testSpecificVariant = -1;

	private int difficulty = 1;
	private int totalDifficulty = 1;
	private int numOfDifficultiesInWorld = 1;

	public Transform laneDifferentiatorContainer;

	private bool isNewWorldOilfields = true;
	public RobotSign robotSign;

	/// <summary>
	/// Incremented by every BuildInit. WaitAndFetchNewLevel compares it to detect that a new run
	/// began while it waited.
	/// </summary>
	private int runCounter = 0;
	
	public void BuildInit()
	{			
		// Must be set before ParseAllLevelChunks, because ParseLevelChunk and the low-version
		// prefab swap read this static flag.
		isMobileSlower = Platforms.IsMobileSlow;
		
		isEnteringNewWorld = false;
		robotSign.transform.parent.position = new Vector3(-100,0,0);
		isNewWorldOilfields = true;
		
		if(testSpecificLevelChunk != string.Empty)
		{
			// Reads the one character after the prefix, so "Level2-Bridge" gives world 2.
			worldNum = int.Parse(testSpecificLevelChunk.Substring(worldPrefix.Length,1));
		}
		else
		{
			worldNum = 1;
		}
		
		totalWorldNum = worldNum;
		difficulty = 1;
		numOfDifficultiesInWorld = 1;
		totalDifficulty = 1;
		// The first chunk starts at x = -9.
		levelPosX = -9f;
		
		runCounter++;
		
		dayNightLightManager.Init();
		
		if(!hasLevelsBeenParsed)
		{
			string[] folders = new string[2];
			for(int i = 1; i <= 2; i++)
			{
				folders[i-1] = "Levels/" + worldPrefix + i;
			}  
			
			ParseAllLevelChunks(folders);
			hasLevelsBeenParsed = true;
		}
		
		prevLevelPosX = levelPosX;
		
		if(testSpecificLevelChunk == string.Empty)
		{		
			//Should be special start levels unique to each world
			string normalStart = worldPrefix + worldNum + startingChunkName;
			string tutorialStart = worldPrefix + worldNum + tutorialChunkName;	
			
			if(startingWorldChunk != null) 
			{
				levelChunks.Add( normalStart, startingWorldChunk);
				levelChunkNames.Add(normalStart);
			}
			if(worldNum == 1 &&  startingTutorialWorldChunk != null) 
			{
				levelChunks.Add( tutorialStart, startingTutorialWorldChunk);
				levelChunkNames.Add(tutorialStart);
			}
			
			// A player's first playthrough in world 1 opens with the tutorial start chunk;
			// otherwise the normal start is used.
			if(SaveData.GetPlaythroughCount() == 0 && worldNum == 1)
			{
				levelPosX += BuildLevelChunk(tutorialStart, Vector3.right*levelPosX);
			}
			else
			{
				levelPosX += BuildLevelChunk(normalStart, Vector3.right*levelPosX);
			}
			
			// Both start chunks are taken out whichever one was built. They remain in levelChunks
			// only for the duration of the build.
			startingWorldChunk = levelChunks[normalStart];
			levelChunks.Remove(normalStart);
			levelChunkNames.Remove(normalStart);
			
			if(worldNum == 1)
			{
				startingTutorialWorldChunk = levelChunks[tutorialStart];
				levelChunks.Remove(tutorialStart);
				levelChunkNames.Remove(tutorialStart);
			}
			
			// Builds a second chunk at once, so the run begins with two chunks laid out.
			BuildNext();
		}
		else
		{
			// In test mode the named chunk is built here, and later copies of it come from
			// PlayerPositionUpdate.
			levelPosX += ConstructRandomLevel(Vector3.right*levelPosX);
		}
	}
	
	bool isEnteringNewWorld = false;
	float lastLoadedChunkDifficultyProgressPercent = 0;
	
	public void PlayerPositionUpdate(Vector3 pos, bool supportBuildingNewChunks)
	{ 		
		if(supportBuildingNewChunks)
		{
			// With levelPosX at 120, a build triggers once pos.x passes 70. The build moves
			// levelPosX forward by the chunk width, so one call builds at most one chunk.
			if(pos.x > levelPosX - distanceFromEndOfChunkToLoadNext)
			{	
				BuildNext();	
			}
		
			if(pos.x  > prevLevelPosX && nextLevelDebugName != string.Empty)
			{
				GameStats.instance.UpdateDebugLevelChunkName(nextLevelDebugName);
				nextLevelDebugName = string.Empty;
			}
		}
		
		// prevPlayerLane starts at -1, so the first call always sets the offset. Lane 0 maps to
		// 0.333, lane 1 to 0.666, and any other lane to 0.
		int newLaneNum = enemyManager.ClosestLaneNumber(pos);
		if(newLaneNum != prevPlayerLane)
		{
			if(newLaneNum == 0)
			{
				SetLaneTextureOffset(0.333f);
			}
			else if(newLaneNum == 1)
			{
				SetLaneTextureOffset(0.666f);
			}
			else
			{
				SetLaneTextureOffset(0);
			}
			
			prevPlayerLane = newLaneNum;
		}

		// Only x follows the player; y and z stay at 0.
		laneDifferentiatorContainer.position =  Vector3.right * pos.x;
		SetCurrentDifficultyLevel();

		// This is progress through the current world, for example lowest difficulty 3, difficulty
		// 4, progress to next 0.5 and 4 difficulties in the world give (4 - 3 + 0.5) / 4 = 0.375.
		float percentageInSpecificWorld =  (difficulty - GlobalStorage.Instance.GeneralData.LowestDifficultyByZone(totalWorldNum) + lastLoadedChunkDifficultyProgressPercent)/ numOfDifficultiesInWorld;

		dayNightLightManager.ManualUpdateCycleProgress(percentageInSpecificWorld,worldNum);
	}
	
	void SetLaneTextureOffset(float amount)
	{
		laneMaterial.SetTextureOffset("_MainTex",new Vector2(amount,0));
	}

	public void BuildNext()
	{		
		prevLevelPosX = levelPosX;
		levelPosX += ConstructRandomLevel(Vector3.right * levelPosX );
	}
	
	private int prevPlayerLane = -1;
	
	public float ConstructRandomLevel(Vector3 posOffset)
	{
		if(testSpecificLevelChunk == string.Empty)
			return BuildLevelChunk(SelectRandomLevelChunk(), posOffset);
		else
			return BuildLevelChunk(testSpecificLevelChunk, posOffset);	
	}
	
	/// <summary>
	/// Recomputes all difficulty and world state from GameStats' progress level. It runs on every
	/// PlayerPositionUpdate and before each chunk pick.
	/// </summary>
	void SetCurrentDifficultyLevel()
	{
		GeneralData generalData = GlobalStorage.Instance.GeneralData;

		totalDifficulty = generalData.GetTotalDifficultyFromLvl(GameStats.instance.ProgressLevel);
		difficulty = generalData.ConvertTotalDifficultyToZoneSpecificDifficulty(totalDifficulty);
		
		totalWorldNum = generalData.GetTotalZoneNumFromTotalDifficulty(totalDifficulty);

		int prevWorldNum = worldNum;
		// Total zones 1, 2, 3, 4 map to worlds 1, 2, 1, 2. A change flags the next built chunk to
		// place the robot sign, and an even world counts as oilfields.
		worldNum = ((totalWorldNum-1) % 2) + 1;
		if(prevWorldNum != worldNum)
		{
			isEnteringNewWorld = true;
			isNewWorldOilfields = worldNum % 2 == 0;
		}
		numOfDifficultiesInWorld = generalData.GetNumOfDifficultiesByTotalZone(totalWorldNum);

		lastLoadedChunkDifficultyProgressPercent = generalData.GetProgressToNextDifficulty(GameStats.instance.ProgressLevel);
	}
	
	// fetches random level segment from stored static levels based on difficulty
	// difficulty can increment by 1 / run
	string SelectRandomLevelChunk()
	{
		string selectedLevel = string.Empty;
		
		SetCurrentDifficultyLevel();		
		
		int currentDifficulty = difficulty;
		float difficultyChangeRand = Random.Range(0f,1f);
		// There is a 25% chance of drawing from one difficulty lower, but never below the zone's
		// lowest difficulty.
		if(difficultyChangeRand < 0.25f && currentDifficulty > GlobalStorage.Instance.GeneralData.LowestDifficultyByZone(totalWorldNum))
		{
			currentDifficulty--;
		}
		
		int levelsWithDifficultyRating = 0;
		foreach(KeyValuePair<string,LevelChunkObject> keyValuePair in levelChunks)
		{
			if(keyValuePair.Value.DifficultyRating == currentDifficulty && keyValuePair.Value.WorldNum == worldNum )
			{
				levelsWithDifficultyRating++;
			}
		}
		
		bool foundSpecificLevel = false; 
		int countToHit =  levelsWithDifficultyRating;
		// With no candidates the search loop is skipped and selectedLevel stays empty.
		if(countToHit == 0)
		{
			foundSpecificLevel = true;
			Debug.LogError("No Levels of difficulty level:" + currentDifficulty + ", found in world:" + worldNum);
		}
		
		int id = Random.Range(0,countToHit);
		
		// The second pass walks the dictionary in the same order to the id-th match. If that match
		// is the previous chunk and there are other candidates, id moves on, wrapping around. For
		// example, with 3 candidates and id 2 equal to the previous chunk, id becomes 0 and the
		// walk repeats, so a chunk is not picked twice in a row while alternatives exist.
		while(!foundSpecificLevel)
		{
			levelsWithDifficultyRating = 0;
			foreach(KeyValuePair<string,LevelChunkObject> keyValuePair in levelChunks)
			{
				if(keyValuePair.Value.DifficultyRating == currentDifficulty && keyValuePair.Value.WorldNum == worldNum)
				{
					if(levelsWithDifficultyRating == id)
					{
						selectedLevel = keyValuePair.Key;
						if(selectedLevel == string.Empty)
						{
							Debug.LogError("LevelChunk Key Name should never be empty:" + selectedLevel);
							foundSpecificLevel = true;
						}
						else if(selectedLevel == prevLevelName && countToHit > 1)
						{
							id++;
							if(id >= countToHit)
							{
								id = 0;
							}
						}
						else
						{
							foundSpecificLevel = true;
						}
						break;
					}
					else
					{
						levelsWithDifficultyRating++;
					}
				}
			}
		}
		
		// for debugging
		if(debugTestLevelsInOrder && Application.loadedLevelName == "PrimaryGame")
		{
			selectedLevel = levelChunkNames[debugLevelInc];
			if(levelChunks.ContainsKey(selectedLevel))
			{
				debugLevelVariantInc++;
				if(debugLevelVariantInc > levelChunks[selectedLevel].NumOfVariants-1)
				{
					debugLevelVariantInc = 0;
					debugLevelInc++;
					if(debugLevelInc >= levelChunkNames.Count)
					{
						debugLevelInc = 0;
					}
					selectedLevel = levelChunkNames[debugLevelInc];
				}
				
				debugLevelVariantCount = levelChunks[selectedLevel].NumOfVariants;
			}
		}		
		
		if(selectedLevel == string.Empty)
		{
			Debug.LogError("Level Chunk Name Should Not Be Empty");
		}
		return selectedLevel;
	}
	
	static bool isMobileSlower = false;
	
	float BuildLevelChunk(string levelChunkName, Vector3 posOffset)
	{
		nextLevelDebugName = levelChunkName;
		prevLevelName = levelChunkName;
		
		if(!levelChunks.ContainsKey(levelChunkName))
		{
			Debug.LogError("Could Not Find:" + levelChunkName);
		}

		LevelChunkObject builtLevelChunkObj = levelChunks[levelChunkName];
		bool releasedOldChunk = false;
		// wipe previous level
		if(builtChunksItemsList.Count >= maxNumOfActiveChunks)
		{
			releasedOldChunk = true;

			ReleaseLevelChunk(builtChunksItemsList[0]);
			builtChunksItemsList[0].Clear(); 
			builtChunksItemsList.RemoveAt(0);
			
			ReleaseLevelChunk(dynamicChunkItemList[0]);
			dynamicChunkItemList[0].Clear(); 
			dynamicChunkItemList.RemoveAt(0);
		}
		

		// Variant numbers are 1-based. The forced test variant takes precedence, then the debug
		// ordered index plus one, then a random pick.
		if(testSpecificVariant > 0)
		{
			nextLevelDebugVariant = builtLevelChunkObj.PickSpecificVariant(testSpecificVariant); 
		}
		else if(debugLevelVariantInc >= 0)
		{
			nextLevelDebugVariant = builtLevelChunkObj.PickSpecificVariant(debugLevelVariantInc+1);	
		}
		else
		{	
			nextLevelDebugVariant = builtLevelChunkObj.PickRandomVariant();	
		}
			
		if(debugLevelVariantCount > 0) // is it has more than one variant then show it in the debughud
		{
			// Variant 1 shows as 'A', variant 2 as 'B', and so on.
			nextLevelDebugName = nextLevelDebugName + "-Var:" + (char)('A' + nextLevelDebugVariant-1) + " Diff:" + builtLevelChunkObj.DifficultyRating;
		}
		
		// Added synchronously so dynamic objects added right after this call belong to the new
		// chunk, even when the fetch itself is deferred.
		dynamicChunkItemList.Add(new List<GameObject>());
		
		if(isEnteringNewWorld)
		{
			// The sign is placed at the start of the first chunk of the new world.
			robotSign.transform.parent.position = posOffset;
			robotSign.Init(isNewWorldOilfields);
			isEnteringNewWorld = false;
		}
		// Fetching is deferred two frames only when an old chunk was released in this call.
		// Otherwise the coroutine runs straight through inside StartCoroutine, before this method
		// returns.
		StartCoroutine(WaitAndFetchNewLevel(builtLevelChunkObj, posOffset, !releasedOldChunk));
		// The width is returned at once, so levelPosX advances even while the chunk's objects are
		// still pending.
		return builtLevelChunkObj.LevelChunkWidth;
	}
	
	IEnumerator WaitAndFetchNewLevel(LevelChunkObject levelChunkObj, Vector3 posOffset, bool immediately)
	{
		int internalRunCounter = runCounter;
		if(!immediately)
		{
			yield return null;
			yield return null;
		}
		
		// If BuildInit ran during the wait, this chunk belongs to the old run and is not spawned.
		if(runCounter != internalRunCounter)
			yield break;
		
		List<GameObject> chunkItemList = new List<GameObject>();
		foreach (LevelObject levelObj in levelChunkObj.LevelObjs)
		{			
			if(levelObj.IsEnabled)
			{			
				// Objects with IsEnabled false are skipped. The rest are placed at their
				// chunk-local position plus the chunk's offset.
				GameObject go = pools[levelObj.PrefabName].Fetch(levelObj.Position + posOffset, Quaternion.Euler(levelObj.EulerAngles),true,levelObj.Scale);
				chunkItemList.Add(go);
				
				CustomInitPooledObj(go);
			}
		}
		
		builtChunksItemsList.Add(chunkItemList);
		if(immediately) yield break;
	}
	
	/// <summary>
	/// Pooled objects are reused, so enemies and crates are re-initialised on every fetch, chosen
	/// by tag.
	/// </summary>
	void CustomInitPooledObj(GameObject go)
	{
		if(go.tag == "Enemy")
		{
			if(go.GetComponent<Enemy>())
			{
				SetupEnemy(go.GetComponent<Enemy>());
			}
		}
		else if(go.tag == "Crate")
		{
			go.GetComponent<WeaponCrate>().Init();
		}
	}
	
	/// <summary>
	/// Initialises the enemy before assigning its lane from its position.
	/// </summary>
	public void SetupEnemy(Enemy enemy)
	{
		enemy.Init();
		enemyManager.SetEnemyLaneNumber(enemy);
	}
	
	void ReleaseLevelChunk(List<GameObject> chunkItemList)
	{
		foreach(GameObject obj in chunkItemList)
		{
			// Destroyed objects compare equal to null and are skipped.
			if(obj != null)
			{
				if(obj.tag == "Enemy")
				{
					if(obj.GetComponent<Enemy>())
					{
						// Enemies are cleared before going back to their pool.
						obj.GetComponent<Enemy>().Clear();
					}
				}
				pools[obj.name].Release(obj);
			}
		}
	}

	/// <summary>
	/// For example, "Level2-Bridge": the prefix length is 5 and the first dash is at index 6, so
	/// Substring(5, 1) gives "2". The digits run up to the first dash.
	/// </summary>
	private int GetWorldNumFromFileName(string fileName)
	{
		int worldPrefixLength = worldPrefix.Length;
		int indexOfBreak = fileName.IndexOf('-');
		
		return int.Parse(fileName.Substring(worldPrefixLength, indexOfBreak-worldPrefixLength));
	}
	
	void ParseAllLevelChunks(string[] folders)
	{
		TextAsset[] levelAssets = ResourceLoader.LoadAllXMLFromResourcesMultipleFolders(folders);
		
		// For each prefab, the most instances any single chunk can need at once. This sizes the
		// pools.
		Dictionary<string,int> highestPrefabObjCountInOneInstance = new Dictionary<string, int>();
		Dictionary<string,string> prefabFullPathAtLocation = new Dictionary<string, string>();
		
		// In test mode only the named chunk is parsed, and its IncludeInGame flag is ignored.
		if(testSpecificLevelChunk != string.Empty)
		{
			foreach(TextAsset levelAsset in levelAssets)
			{
				if(levelAsset.name == testSpecificLevelChunk)
				{
					LevelChunkObject chunk = ParseLevelChunk(levelAsset.text, GetWorldNumFromFileName(levelAsset.name),levelAsset.name);
					levelChunks.Add(levelAsset.name,chunk);
					levelChunkNames.Add(levelAsset.name);
				}
			}
		}
		else
		{
			foreach(TextAsset levelAsset in levelAssets)
			{
				LevelChunkObject chunk = ParseLevelChunk(levelAsset.text, GetWorldNumFromFileName(levelAsset.name),levelAsset.name);
				if(chunk.IncludeInGame)
				{
					levelChunks.Add(levelAsset.name, chunk);
					levelChunkNames.Add(levelAsset.name);
				}
				else
				{
					Debug.Log(levelAsset.name + "Not Included In Game");
				}
			}
		}
		
		// foreach chunk needed
		foreach(KeyValuePair<string,LevelChunkObject> keyValuePair in levelChunks)
		{
			LevelChunkObject chunk = keyValuePair.Value;
			Dictionary<string,int> commonObjectTracker = new Dictionary<string, int>();
			Dictionary<int,Dictionary<string,int>> variantObjectTracker = new Dictionary<int, Dictionary<string, int>>();
			foreach(LevelObject levelObj in chunk.LevelObjs)
			{
				// levelObj is the single item in the level
				string prefabName = levelObj.PrefabName;
				
				// Variant 0 or below means the object appears in every variant.
				if(levelObj.Variant <= 0)
				{
					if(commonObjectTracker.ContainsKey(prefabName))
					{
						commonObjectTracker[prefabName]++;
					}
					else
					{
						commonObjectTracker.Add(prefabName,1);
					}
				}
				else
				{
					if(!variantObjectTracker.ContainsKey(levelObj.Variant))
					{
						variantObjectTracker.Add(levelObj.Variant,new Dictionary<string, int>());
					}
					
					if(variantObjectTracker[levelObj.Variant].ContainsKey(prefabName))
					{
						variantObjectTracker[levelObj.Variant][prefabName]++;
					}
					else
					{
						variantObjectTracker[levelObj.Variant].Add(prefabName,1);
					}
				}
				
				// The first full path seen for a prefab name is the one used to load it.
				if(!prefabFullPathAtLocation.ContainsKey(prefabName))
				{
					prefabFullPathAtLocation.Add(prefabName,levelObj.PrefabFullPath);
				}				
			}
			
			// Only one variant is used per build, so each prefab takes its highest count across
			// variants and adds it to the common count. For example, 2 common crates with variants
			// needing 3 and 1 give 2 + 3 = 5.
			Dictionary<string,int> variantHighestCounter = new Dictionary<string, int>();
			foreach(KeyValuePair<int,Dictionary<string,int>> keyValue in variantObjectTracker)
			{				
				foreach(KeyValuePair<string,int> kV in keyValue.Value)
				{					
					if(variantHighestCounter.ContainsKey(kV.Key))
					{
						if(kV.Value > variantHighestCounter[kV.Key])
						{
							variantHighestCounter[kV.Key] = kV.Value;
						}
					}
					else
					{
						variantHighestCounter.Add(kV.Key,kV.Value);
					}
				}
			}			
			
			// common and variants added together
			foreach(KeyValuePair<string,int> kV in variantHighestCounter)
			{
				if(!commonObjectTracker.ContainsKey(kV.Key))
				{
					commonObjectTracker.Add(kV.Key,kV.Value);
				}
				else
				{
					commonObjectTracker[kV.Key] += kV.Value;
				}
			}
			
			foreach(KeyValuePair<string,int> kV in commonObjectTracker)
			{
				if(highestPrefabObjCountInOneInstance.ContainsKey(kV.Key))
				{
					if(kV.Value > highestPrefabObjCountInOneInstance[kV.Key])
					{
						highestPrefabObjCountInOneInstance[kV.Key] = kV.Value;
					}
				}
				else
				{
					highestPrefabObjCountInOneInstance.Add(kV.Key,kV.Value);
				}
			}
		}
		
		foreach (KeyValuePair<string, int> keyValuePair in highestPrefabObjCountInOneInstance)
		{
			// Pools are created only here. An existing pool for the name is kept and not replaced.
			if(pools.ContainsKey(keyValuePair.Key))
			{
				Debug.LogError("Pool Should Not Already Contain Key:" + keyValuePair.Key);
				continue;
			}
			
			string resourcesPrefabPath  = "Prefabs/" + ManuallySwapForLowVersionsIfRequired(keyValuePair.Key, prefabFullPathAtLocation[keyValuePair.Key]);
			int extensionIndex = resourcesPrefabPath.LastIndexOf(".");
			if(extensionIndex >= 0)
				resourcesPrefabPath = resourcesPrefabPath.Remove(extensionIndex); // remove the potential file extension that Tiled may have added, because Unity resource loading relies directly on the file names
  	
			// With two chunks active, both could need the maximum count, so pools are sized at
			// twice that.
			int numToFetch = keyValuePair.Value * 2;
			GameObject targetObj = (GameObject)Resources.Load(resourcesPrefabPath);
			
			if(targetObj == null)
			{
				Debug.LogError("Prefab:" + keyValuePair.Key + " was not found at location:" + resourcesPrefabPath + ", re-export scene xmls");
			}
			
			// Gives the prefab the pool key as its name, which ReleaseLevelChunk relies on when it
			// looks pools up by name.
			if(targetObj.name != keyValuePair.Key)
			{
				targetObj.name = keyValuePair.Key;
			}
			
			bool hasSelfManaged = false;
			if(targetObj.tag == "Crate")
			{
				hasSelfManaged = true;
			}
			
			bool isEnemyPool = false;
			bool partOfResourcesFolder = false;
			// Enemy prefabs are pooled under enemyPoolContainer and are flagged as not part of the
			// Resources folder; all other prefabs are flagged as part of it.
			if(targetObj.GetComponent<Enemy>())
			{
				isEnemyPool = true;
				partOfResourcesFolder = false;
			}
			else
			{
				isEnemyPool = false;
				partOfResourcesFolder = true;
			}

			GameObject poolGameObjectContainer = new GameObject();
			poolGameObjectContainer.name = keyValuePair.Key + "Pool";
			if(isEnemyPool)
			{
				poolGameObjectContainer.transform.parent = enemyPoolContainer.transform;
			}
			else
			{
				poolGameObjectContainer.transform.parent = poolsContainer.transform;
			}
			
			GameObjectPool poolObj = poolGameObjectContainer.AddComponent<GameObjectPool>();
			poolObj.Init(targetObj,numToFetch,partOfResourcesFolder,hasSelfManaged,poolGameObjectContainer.transform);
			pools.Add(keyValuePair.Key,poolObj);
			
			// Pool lists are handed to the managers by type: enemies by component, and nuts and
			// nut managers by tag.
			if(isEnemyPool)
			{
				enemyManager.AddEnemyGameObjectList(poolObj.Pool);
			}
			else if(targetObj.tag == "NutManager")
			{
				nutsManager.AddMultiNutManagersGameObjectList(poolObj.Pool);
			}
			else if(targetObj.tag == "Nuts")
			{
				nutsManager.AddNutsGameObjectList(poolObj.Pool);
			}
		}
		

	}
	
	static LevelChunkObject ParseLevelChunk(string xml, int specificWorldNum, string xmlName)
	{	
		List<LevelObject> levelObjs = new List<LevelObject>();
		// When the width attribute is absent, 129 is used without an error. An explicit width
		// below 0.01, or exactly 129, is logged as a missing end marker.
		float width = 129f;
		bool includeInGame = true;
		int difficulty = 1;

		string key;
		string value;
		TinyXmlReader xmlReader = new TinyXmlReader(xml);
		
		bool hasNoWidth = false;
		while(xmlReader.Read())
		{			
			if(xmlReader.isOpeningTag)
			{
				if(xmlReader.tagName == "levelData")
				{	
					for(int i = 0; i < xmlReader.attributes.Length; i++)
					{
						key = xmlReader.attributes[i];
						value = xmlReader.attributeValues[i];
						
						if(key == "width")
						{
							// Invariant culture keeps a value like "12.5" parsing the same in
							// every locale.
							width = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
							if(width < 0.01f || width == 129f)
							{
								hasNoWidth = true;
							}
						}
						else if(key == "includeInGame")
						{
							includeInGame = bool.Parse(value);
						}
						else if(key == "difficulty")
						{
							difficulty = int.Parse(value);
						}
					}
				}
				else if(xmlReader.tagName == "levelObject")
				{
					LevelObject obj = new LevelObject(xmlReader.attributes, xmlReader.attributeValues);
					// On slow mobile, HideOnSlow objects are dropped at parse time, so the pools
					// are also sized without them.
					if(!isMobileSlower  || !obj.HideOnSlow)
						levelObjs.Add(obj );
				}
				else if(xmlReader.tagName == "enemyLevelObject")
				{
					LevelObject obj = new EnemyLevelObject(xmlReader.attributes, xmlReader.attributeValues);
					if(!isMobileSlower  || !obj.HideOnSlow)
						levelObjs.Add(obj );
				}
			}
		}
		
		if(hasNoWidth)
		{
			Debug.LogError("MAJOR ERROR WITH " + xmlName + "!! No level width -- You must assign the endOfLevelMarker!!");
			hasNoWidth = false;
		}
		
		return new LevelChunkObject(levelObjs,width, includeInGame, difficulty, specificWorldNum);
	}
	
	/// <summary>
	/// Parses one folder, with every chunk given world 1, and maps each prefab name to a LevelAsset
	/// recording every included chunk that uses it.
	/// </summary>
	public static Dictionary<string,LevelAsset> DebugListAllRequiredPrefabs(string folder)
	{
		TextAsset[] levelAssets = ResourceLoader.LoadAllXMLFromResources("Levels/" + folder);
		
		List<string> levelChunkNames = new List<string>();
		Dictionary<string,LevelChunkObject> levelChunks = new Dictionary<string, LevelChunkObject>();
		Dictionary<string,LevelAsset> uniquePrefabs = new Dictionary<string, LevelAsset>();
		
		// get chunks and store them accordinly 
		foreach(TextAsset levelAsset in levelAssets)
		{		
			LevelChunkObject chunk = ParseLevelChunk(levelAsset.text,1,levelAsset.name);
			if(chunk.IncludeInGame)
			{
				levelChunks.Add(levelAsset.name, chunk);
				levelChunkNames.Add(levelAsset.name);
			}
		}
		
		// for each chunk that exists add usage reference 
		foreach(KeyValuePair<string,LevelChunkObject> keyValuePair in levelChunks)
		{
			LevelChunkObject chunk = keyValuePair.Value;
			
			foreach(LevelObject levelObj in chunk.LevelObjs)
			{
				if(!uniquePrefabs.ContainsKey(levelObj.PrefabName))
				{
					LevelAsset levelAsset = new LevelAsset(levelObj.PrefabName, levelObj.PrefabFullPath);
					levelAsset.AddLevelUse(keyValuePair.Key);
					uniquePrefabs.Add(levelObj.PrefabName,levelAsset);
				}
				else
				{
					uniquePrefabs[levelObj.PrefabName].AddLevelUse(keyValuePair.Key);
				}
			}
		}
		
		return uniquePrefabs;
	}
	
	/// <summary>
	/// Fetches from the prefab's pool and tracks the object in the newest dynamic list, so it is
	/// released with that chunk. At least one chunk must already have been built.
	/// </summary>
	public GameObject ManuallyAddDynamicObjectToRecentChunk(string prefabName, Vector3 pos, Vector3 eulerAngles, Vector3 localScale)
	{
		GameObject newObj = pools[prefabName].Fetch(pos,Quaternion.Euler(eulerAngles));
		if(newObj != null)
		{
			newObj.transform.localScale = localScale;
			dynamicChunkItemList[dynamicChunkItemList.Count-1].Add(newObj);
			CustomInitPooledObj(newObj);
		}
		return newObj;
	}
	
	/// <summary>
	/// Assigns only when the value differs.
	/// </summary>
	void UpdateMaterialColorAlpha(Material mat, float alpha)
	{
		if(mat.color.a != alpha)
		{
			mat.color = new Color(mat.color.r,mat.color.g,mat.color.b,alpha);
		}
	}
	
	void UpdateMaterialColor(Material mat, Color color)
	{
		if(mat.color != color)
		{
			mat.color = color;
		}
	}
	
	/// <summary>
	/// Releases every built chunk and every dynamic list into the pools and resets the lane offset.
	/// </summary>
	public void Clear()
	{
		RevertLaneMaterial();

		foreach(List<GameObject> chunkItemList in builtChunksItemsList)
		{
			ReleaseLevelChunk(chunkItemList);
			chunkItemList.Clear(); 
		}
		builtChunksItemsList.Clear(); 
		
		foreach(List<GameObject> chunkItemList in dynamicChunkItemList)
		{
			ReleaseLevelChunk(chunkItemList);
			chunkItemList.Clear(); 
		}
		dynamicChunkItemList.Clear(); 
	}
	
	void OnDestroy()
	{
		RevertLaneMaterial();
	}
	
	void RevertLaneMaterial()
	{
		// 0.666 is the same offset used for lane 1.
		laneMaterial.SetTextureOffset("_MainTex",new Vector2(0.666f,0));
	}
	
	string ManuallySwapForLowVersionsIfRequired(string prefabName, string prefabFullPath)
	{
		// On slow mobile these two prefabs load from a path with "Low" appended to their name, as
		// in "Enemies/Gorilla" becoming "Enemies/GorillaLow".
		if(isMobileSlower)
		{
			prefabFullPath = FullPathSwap(prefabName, prefabFullPath, "ChopperMini");
			prefabFullPath = FullPathSwap(prefabName, prefabFullPath, "Gorilla");
		}
		return prefabFullPath;
	}
	
	string FullPathSwap(string prefabName, string prefabFullPath, string check)
	{
		if(prefabName == check)
		{
			// Replace changes every occurrence in the path, and only when the prefab name matches
			// exactly.
			prefabFullPath = prefabFullPath.Replace(check,check + "Low");
		}
		return prefabFullPath;
	}
}
