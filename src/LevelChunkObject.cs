/*
 * Holds the level objects of one chunk with its width, world, difficulty and inclusion flag, and
 * switches optional object variants on or off. The constructor counts objects per type and records
 * the highest variant number. The Pick methods then set IsEnabled on the LevelObject instances in
 * the list it was given.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelChunkObject {
	private int worldNum = 0;
	private float levelChunkWidth = 0;
	private int numOfVariants = 0;
	private bool includeInGame = true;
	private int difficulty = 1;
	private int[] totalTypeCounts = new int[LevelObject.TYPES_LENGTH];
	
	public LevelChunkObject(List<LevelObject> levelObjs, float levelChunkWidth, bool includeInGame, int difficulty, int worldNum) {
		this.LevelObjs = levelObjs;
		this.levelChunkWidth = levelChunkWidth;
		this.includeInGame = includeInGame;
		this.difficulty = difficulty;
		this.worldNum = worldNum;
		foreach(LevelObject levelObj in levelObjs){
			// The type's enum value indexes the array, whose size TYPES_LENGTH matches the four
			// enum members.
			totalTypeCounts[(int)levelObj.Type]++;
			if(levelObj.Variant > numOfVariants){
				numOfVariants = levelObj.Variant;
			}
		}
	}
	
	public List<LevelObject> LevelObjs{
		get; private set;
	}
	
	public int WorldNum {
		get {return worldNum;}
	}
	
	public float LevelChunkWidth {
		get {return levelChunkWidth;}
	}
	
	public bool IncludeInGame {
		get {return includeInGame;}
	}
	
	public int DifficultyRating {
		get {return difficulty;}
	}
	
	public int NumOfVariants {
		get {return numOfVariants;}
	}
	
	//returns variant to append
	public int PickSpecificVariant(int testSpecificVariant){
		// Objects with variant 0 or below are always enabled. Positive variants are enabled only
		// when they equal the requested one.
		foreach(LevelObject levelObj in LevelObjs){
			if(levelObj.Variant <= 0) {
				levelObj.IsEnabled = true;
			}else{
				levelObj.IsEnabled = (levelObj.Variant == testSpecificVariant);
			}
		}
		return testSpecificVariant;
	}
	
	//returns variant to append
	public int PickRandomVariant() {
		int randVar = -1;
		if(numOfVariants > 0) {
			// The integer Range excludes its upper bound, so 3 variants give 1 to 3. With no
			// variants, -1 is passed and every object, all unvarianted, is enabled.
			randVar = Random.Range(1, numOfVariants+1);
		}
		this.PickSpecificVariant(randVar);
		return randVar;
	}
}
